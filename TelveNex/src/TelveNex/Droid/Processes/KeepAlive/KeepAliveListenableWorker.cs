using System;
using Android.App;
using Android.Content;
using AndroidX.Work;
using Java.Lang;
using TelveNex.Droid.Services;
using TelveNex.Droid.Services.BackgroundService;

namespace TelveNex.Droid.Processes.KeepAlive
{
    /// <summary>
    /// The periodic work that keeps the background service's alarm set: it sets the heartbeat alarm
    /// (BgBroadcastReceiver, "com.bratevio.android.BgBroadcastReceiver") a minute ahead, which starts
    /// BgSignalService. (The stand-in's StartWork answers its result directly, not through a future.)
    /// </summary>
    public class KeepAliveListenableWorker : ListenableWorker
    {
        public KeepAliveListenableWorker(Context context, WorkerParameters workerParams)
            : base(context, workerParams)
        {
        }

        public override Result StartWork()
        {
            try
            {
                // The same request code and action as BgSignalService's heartbeat, so this alarm replaces that one.
                Intent alarmIntent = new Intent(ApplicationContext, typeof(BgBroadcastReceiver));
                alarmIntent.SetAction("com.bratevio.android.BgBroadcastReceiver");
                PendingIntent pendingIntent = PendingIntent.GetBroadcast(ApplicationContext, 0, alarmIntent, PendingIntentFlags.Immutable);
                ExactAlarm.Set(ApplicationContext, JavaSystem.CurrentTimeMillis() + 60000, pendingIntent);
                return Result.Success();
            }
            catch (System.Exception)
            {
                return Result.Retry();
            }
        }
    }
}
