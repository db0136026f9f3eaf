using Android.App;
using Android.Content;
using Android.OS;

namespace TelveNex.Droid.Processes.KeepAlive
{
    /// <summary>
    /// Starts the keep-alive foreground service, the one way every keep-alive path (MainActivity,
    /// RestartServiceBroadcastReceiver) launches it.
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
    }
}
