using System;
using Android.App;
using Android.Content;
using Android.OS;
using Java.Lang;
using TelveNex.Droid.Services.BackgroundService;

namespace TelveNex.Droid.Processes.KeepAlive
{
    /// <summary>
    /// Keeps the app's background work alive without a notification (RunKeepAliveForegroundServiceBy.SimpleService):
    /// each start makes sure BgSignalService runs and wakes the service again after KeepAwakeRateInMin through
    /// BgBroadcastReceiver ("com.bratevio.android.BgKeepAwakeService"). When the system destroys it, the receiver
    /// starts it again ("com.bratevio.android.BgKeepAwakeServiceDestroyed").
    /// </summary>
    [Service(Label = "BgKeepAwakeService", Enabled = true, Exported = false)]
    public class BgKeepAwakeService : Android.App.Service
    {
        public const string ActionKeepAwake = "com.bratevio.android.BgKeepAwakeService";
        public const string ActionKeepAwakeDestroyed = "com.bratevio.android.BgKeepAwakeServiceDestroyed";
        private const int KeepAwakeRateInMin = 10;
        private const int KeepAwakeRequestCode = 9010;

        static BgKeepAwakeService mInstance = null;

        /// <summary>
        /// Whether an instance is created and not yet destroyed in this process.
        /// </summary>
        public static bool IsServiceCreated()
        {
            return mInstance != null;
        }

        public override void OnCreate()
        {
            base.OnCreate();
            mInstance = this;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                if (!BgSignalService.IsServiceCreated())
                {
                    var signalServiceIntent = new Intent(this, typeof(BgSignalService));
                    signalServiceIntent.PutExtra("customParam", "BgKeepAwakeService");
                    StartService(signalServiceIntent);
                }
                ScheduleNextKeepAwake();
            }
            catch (System.Exception ex)
            {
                var mss = ex.Message.ToString();
            }
            finally
            {
                releaseTheLock();
            }
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// One pending alarm at a time: setting it again replaces the one set before.
        /// </summary>
        private void ScheduleNextKeepAwake()
        {
            AlarmManager alarmManager = (AlarmManager)GetSystemService(Context.AlarmService);
            Intent alarmIntent = new Intent(this, typeof(BgBroadcastReceiver));
            alarmIntent.SetAction(ActionKeepAwake);
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(this, KeepAwakeRequestCode, alarmIntent, PendingIntentFlags.UpdateCurrent);
            long triggerAt = JavaSystem.CurrentTimeMillis() + (60000 * KeepAwakeRateInMin);
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, triggerAt, pendingIntent);
            }
            else
            {
                alarmManager.SetExact(AlarmType.RtcWakeup, triggerAt, pendingIntent);
            }
        }

        /// <summary>
        /// BgBroadcastReceiver takes a partial wake lock before it starts this service; it is let go here.
        /// </summary>
        private static void releaseTheLock()
        {
            try
            {
                if (BgBroadcastReceiver._wakeLock != null)
                {
                    BgBroadcastReceiver._wakeLock.Release();
                    BgBroadcastReceiver._wakeLock = null;
                }
            }
            catch (System.Exception ex)
            {
                var mss = ex.Message.ToString();
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            mInstance = null;
            Intent intent = new Intent(this, typeof(BgBroadcastReceiver));
            intent.SetAction(ActionKeepAwakeDestroyed);
            SendBroadcast(intent);
        }
    }
}
