/*
 * Shows an incoming-call notification from a foreground service. The start intent's extras supply
 * the title and text and are copied into three broadcasts to IncomingCallNotificationReceiver: one
 * for tapping the notification, which is also the full-screen intent, one for Accept and one for
 * Decline. createChannel registers a high-importance channel with the ringtone sound before the
 * notification is built. StartForeground then posts it under id 120, and any exception stops the
 * service.
 */
using System;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Widget;
using TelveNex.Droid.Processes.IncomingCall;
using Xamarin.Forms;
using AndroidX.Core.App;

namespace TelveNex.Droid.Services.ForegroundService
{
    [Service(Label = "IncomingCallNotificationService", Enabled = true, Exported = false)]
    public class IncomingCallNotificationService : Service
    {
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
        /// <summary>
        /// Shared by createChannel and the builder; on Android 8.0+ they must match for the
        /// notification to take this channel's settings.
        /// </summary>
        string CHANNEL_ID = "VoipChannel";
        string CHANNEL_NAME = "Voip Channel";
        public override void OnCreate()
        {
            base.OnCreate();
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            try
            {
                // Extras are required: a null intent or bundle throws here and lands in the catch,
                // which stops the service.
                var bundle = intent.Extras;
                var contentTitle = bundle.GetString("contentTitle");
                var contentText = bundle.GetString("contentText");


                bool consideFullScreenIntent = false;


                Intent onClickIntent = new Intent(global::Android.App.Application.Context, typeof(IncomingCallNotificationReceiver));
                // The whole bundle is copied so the receiver gets the same call data whichever
                // action fires.
                onClickIntent.PutExtras(bundle);

                onClickIntent.SetAction("OnClickNotificationInFGService");

                // Request code 234 keeps this PendingIntent apart from the action intents, and
                // UpdateCurrent refreshes its extras on each new call.
                PendingIntent contentIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, 234, onClickIntent, PendingIntentFlags.UpdateCurrent);



                Intent acceptIntent = new Intent(global::Android.App.Application.Context, typeof(IncomingCallNotificationReceiver));
                acceptIntent.PutExtras(bundle);
                acceptIntent.SetAction("Accept");
                // Accept and Decline share code 235 but have different actions, so Android treats
                // them as separate PendingIntents.
                PendingIntent acceptPendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, 235, acceptIntent, PendingIntentFlags.UpdateCurrent);

                Intent declineIntent = new Intent(global::Android.App.Application.Context, typeof(IncomingCallNotificationReceiver));
                declineIntent.PutExtras(bundle);
                declineIntent.SetAction("Decline");
                PendingIntent declinePendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, 235, declineIntent, PendingIntentFlags.UpdateCurrent);

                var incomingCallSound = RingtoneManager.GetDefaultUri(RingtoneType.Ringtone);


                int callNotificationIconResourceId = Resource.Drawable.notificationicon;
                // API 21 and above use appicon as the small icon; older versions keep
                // notificationicon.
                if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
                {
                    callNotificationIconResourceId = Resource.Drawable.appicon;
                }
                else
                {
                    callNotificationIconResourceId = Resource.Drawable.notificationicon;
                }


                // On Android 8.0+ the channel must exist before the notification is posted, so it
                // is created first; on older versions the priority, sound and category set on the
                // builder apply instead.
                createChannel();
                NotificationCompat.Builder notificationBuilder = null;
                notificationBuilder = new NotificationCompat.Builder(global::Android.App.Application.Context, CHANNEL_ID)
               .SetSmallIcon(callNotificationIconResourceId)
               .SetContentTitle(contentTitle)
               .SetContentText(contentText)
               .SetPriority((int)NotificationPriority.High)
               .SetCategory(NotificationCompat.CategoryCall);

                bool consideAndroid11 = false;



                // With consideAndroid11 false this block adds Decline then Accept; the block below
                // adds the same two actions in the same order when the flag is true.
                if (!consideAndroid11)
                {
                    notificationBuilder.AddAction(new NotificationCompat.Action.Builder(0, "Decline", declinePendingIntent).Build());
                    notificationBuilder.AddAction(new NotificationCompat.Action.Builder(0, "Accept", acceptPendingIntent).Build());
                }

                if (consideAndroid11)
                {
                    var declineAction = new NotificationCompat.Action.Builder(0, "Decline", declinePendingIntent).Build();
                    var acceptAction = new NotificationCompat.Action.Builder(0, "Accept", acceptPendingIntent).Build();
                    notificationBuilder.AddAction(declineAction);
                    notificationBuilder.AddAction(acceptAction);
                }




                notificationBuilder.SetAutoCancel(true); // on sys click for notification it should delete the notification from panel

                // On Android 8.0 and later the system removes the notification after 45000 ms (45
                // seconds) if it is still shown.
                notificationBuilder.SetTimeoutAfter(45000); //auto dismissed notification after given time
                notificationBuilder.SetSound(incomingCallSound);


                notificationBuilder.SetContentIntent(contentIntent);   //for on cleck the title content notification

               

                if (!consideFullScreenIntent)
                {
                    // The tap intent also serves as the full-screen intent with high priority, so
                    // on a locked screen the system may fire it directly instead of only showing a
                    // heads-up.
                    notificationBuilder.SetFullScreenIntent(contentIntent, true);
                }


                Notification newNotification = null;
                if (notificationBuilder != null)
                {
                    newNotification = notificationBuilder.Build();
                }



                // Id 120 identifies the foreground notification; a later start command replaces it
                // with the new call's notification.
                this.StartForeground(120, newNotification);

            }
            catch (Exception ex)
            {
                this.StopSelf();
            }

            // Sticky asks the system to recreate the service after it is killed and call
            // OnStartCommand again, possibly with a null intent, which the catch above turns into
            // StopSelf.
            return StartCommandResult.Sticky;
        }

        /// <summary>
        /// On Android 8.0+ registers VoipChannel with high importance, lights, a vibration pattern,
        /// the default ringtone as ringing audio and public lock-screen visibility; calling this on
        /// each start does not create duplicate channels.
        /// </summary>
        private void createChannel()
        {
            NotificationManager notifManager = global::Android.App.Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationChannel nc = new NotificationChannel(CHANNEL_ID, "Title", NotificationImportance.High);
                nc.EnableLights(true);
                nc.EnableVibration(true);
                nc.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });

                var incomingCallSound = RingtoneManager.GetDefaultUri(RingtoneType.Ringtone);

                // On Android 8.0+ the channel sound takes the place of the builder's SetSound; the
                // attributes mark it as a ringtone on the ring stream.
                nc.SetSound(incomingCallSound, new AudioAttributes.Builder()
               .SetContentType(AudioContentType.Sonification)
                 .SetLegacyStreamType(Stream.Ring)
               .SetUsage(AudioUsageKind.NotificationRingtone).Build());

                nc.LockscreenVisibility = NotificationVisibility.Public;

                if (notifManager != null)
                {
                    notifManager.CreateNotificationChannel(nc);
                }
            }
        }



        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }

}
