/*
 * Gives shared code the running app's package name through the Xamarin.Forms dependency service,
 * read from the application context on every access.
 */
using BraroVan.Services;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(TelveNex.Droid.Services.PackageNameDroid))]
namespace TelveNex.Droid.Services
{
    public class PackageNameDroid : IPackageName
    {
        public PackageNameDroid()
        {
        }

        public string PackageName
        {
            get
            {
                return global::Android.App.Application.Context.PackageName;
            }
        }
    }
}
