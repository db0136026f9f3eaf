using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Work;
using Java.Lang;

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
                AlarmManager alarmManager = (AlarmManager)ApplicationContext.GetSystemService(Context.AlarmService);
                // The same request code and action as BgSignalService's heartbeat, so this alarm replaces that one.
                Intent alarmIntent = new Intent();
                alarmIntent.SetAction("com.bratevio.android.BgBroadcastReceiver");
                PendingIntent pendingIntent = PendingIntent.GetBroadcast(ApplicationContext, 0, alarmIntent, 0);
                long triggerAt = JavaSystem.CurrentTimeMillis() + 60000;
                if ((int)Build.VERSION.SdkInt >= 23)
                {
                    alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, triggerAt, pendingIntent);
                }
                else
                {
                    alarmManager.SetExact(AlarmType.RtcWakeup, triggerAt, pendingIntent);
                }
                return Result.Success();
            }
            catch (System.Exception)
            {
                return Result.Retry();
            }
        }
    }
}
