/*
 * Shows a message as a long-duration Android toast, registered with the Xamarin.Forms dependency
 * service so shared code can call it through the interface.
 */
using Xamarin.Forms;
using Android.Widget;
using Xamarin.Essentials;
using Toast = Android.Widget.Toast;
using Permissions = Xamarin.Essentials.Permissions;
using BraroVan.Helpers.Interface;

[assembly: Xamarin.Forms.Dependency(typeof(TelveNex.Droid.Helpers.ToastAndroidByPCL))]
namespace TelveNex.Droid.Helpers
{
    public class ToastAndroidByPCL : IToast
    {
        public void Show(string message)
        {
            // The application context is used, so no activity reference is needed.
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Long).Show();
        }
    }
}
