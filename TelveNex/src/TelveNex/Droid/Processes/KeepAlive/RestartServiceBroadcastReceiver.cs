using Android.App;
using Android.Content;
using Java.Lang;
using TelveNex.Droid.Services;

namespace TelveNex.Droid.Processes.KeepAlive
{
    /// <summary>
    /// Launches the keep-alive foreground service again: when it was destroyed, after the phone restarts, and on
    /// the repeating job scheduleJob sets (RunKeepAliveForegroundServiceBy.ByJobScheduler / Broadcast).
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = true)]
    [IntentFilter(new[] { "android.intent.action.BOOT_COMPLETED", ActionRestartKeepAlive })]
    public class RestartServiceBroadcastReceiver : BroadcastReceiver
    {
        public const string ActionRestartKeepAlive = "com.bratevio.android.RestartFgKeepAliveService";
        private const int JobRateInMin = 15;
        private const int JobRequestCode = 9011;

        public override void OnReceive(Context context, Intent intent)
        {
            ProcessMainClass process = new ProcessMainClass();
            process.launchService(context);
            scheduleJob(context);
        }

        /// <summary>
        /// Launches the keep-alive service now and every JobRateInMin minutes after: an exact alarm (allowed while
        /// the phone dozes) brings the broadcast back to this receiver, which launches and schedules again.
        /// </summary>
        public static void scheduleJob(Context context)
        {
            ProcessMainClass process = new ProcessMainClass();
            process.launchService(context);

            Intent jobIntent = new Intent(context, typeof(RestartServiceBroadcastReceiver));
            jobIntent.SetAction(ActionRestartKeepAlive);
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(context, JobRequestCode, jobIntent, PendingIntentFlags.UpdateCurrent);
            ExactAlarm.Set(context, JavaSystem.CurrentTimeMillis() + (60000 * JobRateInMin), pendingIntent);
        }
    }
}
