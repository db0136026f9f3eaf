/*
 * Runs as a foreground service: each start creates the low-importance channel, posts the ongoing
 * notification under NotificationIdConstants.ForegroundService, then asks ProcessMainClass to
 * launch the signal service. A failure at any step is swallowed, and Sticky is still returned so
 * the system can recreate the service.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using TelveNex.Droid.Services;

namespace TelveNex.Droid.Processes.KeepAlive
{
    /// <summary>
    /// Keeps the app's process alive as a foreground service with a quiet, ongoing notification (started by
    /// ProcessMainClass.launchService). It makes sure BgSignalService runs; when the system destroys it,
    /// RestartServiceBroadcastReceiver launches it again.
    /// </summary>
    [Service(Label = "FgKeepAliveService", Enabled = true, Exported = false)]
    public class FgKeepAliveService : KeepAliveService<FgKeepAliveService>
    {
        /// <summary>
        /// The channel and the notification builder both use this id; changing only one leaves the
        /// notification without a matching channel on Android 8 and later.
        /// </summary>
        private const string CHANNEL_ID = "KeepAliveChannel";

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                // A service started with StartForegroundService must call StartForeground within a few seconds.
                createChannel();
                Notification notification = new NotificationCompat.Builder(this, CHANNEL_ID)
                    .SetSmallIcon(Resource.Drawable.notificationicon)
                    .SetContentTitle("Bratevio")
                    .SetContentText("Ready for session requests")
                    .SetPriority((int)NotificationPriority.Low)
                    .Build();
                // Every start posts under the same notification id, so repeated starts update one
                // notification instead of adding more.
                StartForeground((int)NotificationIdConstants.ForegroundService, notification);

                ProcessMainClass.launchSignalService(this, "FgKeepAliveService");
            }
            catch (Exception ex)
            {
                var mss = ex.Message.ToString();
            }
            // Sticky asks the system to recreate the service after its process is killed and call
            // this method again, possibly with a null intent, which this method never reads.
            return StartCommandResult.Sticky;
        }

        private void createChannel()
        {
            // Channels exist only from Android 8 (O); creating one that already exists again adds
            // no new channel.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationManager notifManager = GetSystemService(Context.NotificationService) as NotificationManager;
                NotificationChannel channel = new NotificationChannel(CHANNEL_ID, "Keep alive", NotificationImportance.Low);
                if (notifManager != null)
                {
                    notifManager.CreateNotificationChannel(channel);
                }
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Intent intent = new Intent(this, typeof(RestartServiceBroadcastReceiver));
            intent.SetAction(RestartServiceBroadcastReceiver.ActionRestartKeepAlive);
            SendBroadcast(intent);
        }
    }
}
