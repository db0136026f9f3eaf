using System;
using Android.App;
using Android.Content;
using Android.OS;
using Java.Lang;
using TelveNex.Droid.Services;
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
    public class BgKeepAwakeService : KeepAliveService<BgKeepAwakeService>
    {
        public const string ActionKeepAwake = "com.bratevio.android.BgKeepAwakeService";
        public const string ActionKeepAwakeDestroyed = "com.bratevio.android.BgKeepAwakeServiceDestroyed";
        private const int KeepAwakeRateInMin = 10;
        private const int KeepAwakeRequestCode = 9010;

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                ProcessMainClass.launchSignalService(this, "BgKeepAwakeService");
                ScheduleNextKeepAwake();
            }
            catch (System.Exception ex)
            {
                var mss = ex.Message.ToString();
            }
            finally
            {
                // BgBroadcastReceiver takes a partial wake lock before it starts this service.
                BgSignalService.releaseTheLock();
            }
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// One pending alarm at a time: setting it again replaces the one set before.
        /// </summary>
        private void ScheduleNextKeepAwake()
        {
            Intent alarmIntent = new Intent(this, typeof(BgBroadcastReceiver));
            alarmIntent.SetAction(ActionKeepAwake);
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(this, KeepAwakeRequestCode, alarmIntent, PendingIntentFlags.UpdateCurrent);
            ExactAlarm.Set(this, JavaSystem.CurrentTimeMillis() + (60000 * KeepAwakeRateInMin), pendingIntent);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Intent intent = new Intent(this, typeof(BgBroadcastReceiver));
            intent.SetAction(ActionKeepAwakeDestroyed);
            SendBroadcast(intent);
        }
    }
}
