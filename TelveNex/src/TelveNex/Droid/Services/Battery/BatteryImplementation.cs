/*
 * Tells shared code, through the Xamarin.Forms dependency service, whether this app is exempt from
 * Android battery optimizations by asking PowerManager about the app's package name.
 */
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using BraroVan.Helpers.Interface;
using TelveNex.Droid.Services.Battery;
using Xamarin.Forms;

[assembly: Dependency(typeof(BatteryImplementation))]
namespace TelveNex.Droid.Services.Battery
{
    public class BatteryImplementation : IBatteryOptimizations
    {
        static Context context = global::Android.App.Application.Context;
        /// <summary>
        /// Returns true when the package is on the battery-optimization exemption list.
        /// </summary>
        public bool CheckIsEnableBatteryOptimizations()
        {
            PowerManager powerManager = (PowerManager)global::Android.App.Application.Context.GetSystemService(Context.PowerService);
            bool status = powerManager.IsIgnoringBatteryOptimizations(context.PackageName);
            return status;
        }

        public void StartSetting()
        {
        }
    }
}
