using Android.App;
using Android.Content;
using Android.OS;
using TelveNex.Droid.Services.BackgroundService;

namespace TelveNex.Droid.Processes.KeepAlive
{
    /// <summary>
    /// Starts the keep-alive services: the foreground one, the one way every keep-alive path (MainActivity,
    /// RestartServiceBroadcastReceiver) launches it, and the background SignalR service the keep-alive paths keep
    /// running.
    /// </summary>
    public class ProcessMainClass
    {
        /// <summary>
        /// Starts FgKeepAliveService unless it is already running; on Android 8 and later as a foreground service.
        /// </summary>
        public void launchService(Context context)
        {
            if (context == null || FgKeepAliveService.IsServiceCreated())
            {
                return;
            }
            Intent serviceIntent = new Intent(context, typeof(FgKeepAliveService));
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                context.StartForegroundService(serviceIntent);
            }
            else
            {
                context.StartService(serviceIntent);
            }
        }

        /// <summary>
        /// Starts the background SignalR service unless it is already running; customParam says who started it.
        /// </summary>
        public static void launchSignalService(Context context, string customParam)
        {
            if (BgSignalService.IsServiceCreated())
            {
                return;
            }
            Intent signalServiceIntent = new Intent(context, typeof(BgSignalService));
            signalServiceIntent.PutExtra("customParam", customParam);
            context.StartService(signalServiceIntent);
        }
    }
}
