/*
 * Receives the app's own broadcast actions and restarts the matching background service, tagging
 * the start intent with a customParam that records which broadcast caused the start. Each received
 * intent first takes a partial wake lock and keeps it in the static _wakeLock.
 * BgSignalService.releaseTheLock releases it once the next alarm is scheduled, so the CPU stays
 * awake from the broadcast until that rescheduling. ShowNotification builds a high-priority
 * notification with expanded text that opens MainActivity, passing the title, message and optional
 * page as extras.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Media;
using AndroidX.Core.App;
using AndroidX.Core.Content;

using Xamarin.Forms;
using Firebase.Messaging;
using Newtonsoft.Json;
using BraroVan.Models;
using NotificationCompat = AndroidX.Core.App.NotificationCompat;
using Android.Net;
using Newtonsoft.Json.Linq;

namespace TelveNex.Droid.Services.BackgroundService
{
    /// <summary>
    /// These attributes register the receiver in the manifest; the intent filter lists the actions
    /// the system delivers to OnReceive.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = true)]
    [IntentFilter(new[] { "com.bratevio.android.BgBroadcastReceiver", "com.bratevio.android.BgSignalServiceDestroyed", "com.bratevio.android.FgSignalServiceRepeat", "com.bratevio.android.FgSignalServiceDestroyed", "com.bratevio.android.FCMMsgRecd" })]
    public class BgBroadcastReceiver : BroadcastReceiver
    {
        private PowerManager pawerManager;
        static Context context = global::Android.App.Application.Context;
        // Shared with BgSignalService, which releases it and sets it back to null in
        // releaseTheLock; each OnReceive replaces the reference with a newly acquired lock.
        public static PowerManager.WakeLock _wakeLock = null;
        // Converted to the string "9002" and used as the channel id both on the builder and on the
        // channel, so the two always match.
        public const int FCMNotificationChannelId = 9002;
        public override void OnReceive(global::Android.Content.Context context, Intent intent)
        {
            if (intent == null)
            {
                return;
            }

            // The lock is taken before the service is started so the device does not sleep before
            // BgSignalService runs; the service releases it, not this method.
            pawerManager = (global::Android.OS.PowerManager)context.GetSystemService(Context.PowerService);
            _wakeLock = pawerManager.NewWakeLock(WakeLockFlags.Partial, "BgbrLock");
            _wakeLock.Acquire();
            // The periodic alarm action and the destroyed-service action both start
            // BgSignalService, and only the customParam extra differs; the service passes that
            // value on to SendBgDataToServer.
            if (intent.Action.Equals("com.bratevio.android.BgBroadcastReceiver"))
            {
                var startServiceIntent = new Intent(context, typeof(BgSignalService));
                startServiceIntent.PutExtra("customParam", "BroadcastNormal");
                context.StartService(startServiceIntent);

            }
            else if (intent.Action.Equals("com.bratevio.android.BgSignalServiceDestroyed"))
            {
                var startServiceIntent = new Intent(context, typeof(BgSignalService));
                startServiceIntent.PutExtra("customParam", "BroadcastOnBgServiceDestroyed");
                context.StartService(startServiceIntent);
            }
            else if (intent.Action.Equals("com.bratevio.android.BgKeepAwakeServiceDestroyed"))
            {
                var startServiceIntent = new Intent(context, typeof(TelveNex.Droid.Processes.KeepAlive.BgKeepAwakeService));
                startServiceIntent.PutExtra("customParam", "BroadcastOnBgKeepAwakeService");
                context.StartService(startServiceIntent);
            }

            else if (intent.Action.Equals("com.bratevio.android.BgKeepAwakeService"))
            {
                var startServiceIntent = new Intent(context, typeof(TelveNex.Droid.Processes.KeepAlive.BgKeepAwakeService));
                startServiceIntent.PutExtra("customParam", "BroadcastOnBgKeepAwakeService");             
                context.StartService(startServiceIntent);
            }
            else if (intent.Action.Equals("com.bratevio.android.FgSignalServiceRepeat"))
            {
            }
        }

        // Builds and posts a notification whose tap opens MainActivity; LAUNCH_PAGE is added only
        // for a non-null, non-empty page.
        void ShowNotification(string title, string messageBody, string page)
        {
            var intent = new Intent(context, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);

            intent.PutExtra("Title", title);
            intent.PutExtra("Message", messageBody);

            if (page != null && page != "")
            {
                intent.PutExtra("LAUNCH_PAGE", page);
            }

            // SetFlags replaces the flag added above with SingleTop plus ClearTop, so a
            // MainActivity already on top receives the intent instead of a new instance being
            // created.
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);

            // Request code 0 with UpdateCurrent means the extras from the latest call replace
            // those of an earlier pending intent for MainActivity.
            var pendingIntent = PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.UpdateCurrent);
            global::Android.Net.Uri defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);


            int notficationIconResourceId = Resource.Drawable.notificationicon;
            // API 21 and above use appicon as the small icon; older versions keep
            // notificationicon.
            if ((int)global::Android.OS.Build.VERSION.SdkInt >= 21)
            {
                notficationIconResourceId = Resource.Drawable.appicon;
            }
            else
            {
                notficationIconResourceId = Resource.Drawable.notificationicon;
            }

            NotificationCompat.BigTextStyle bigStyle = new NotificationCompat.BigTextStyle();
            bigStyle.BigText(messageBody);
            bigStyle.SetBigContentTitle(title);

            var myNotification = new NotificationCompat.Builder(global::Android.App.Application.Context, System.Convert.ToString(FCMNotificationChannelId))
           .SetContentIntent(pendingIntent)
           .SetSmallIcon(notficationIconResourceId)
           .SetContentTitle(title)
           .SetContentText(messageBody)
           .SetLights((int)global::Android.Graphics.Color.Red, 1000, 1000)
           .SetVibrate(new long[] { 0, 400, 250, 400 })
           .SetColor(ContextCompat.GetColor(context, Resource.Color.accenttext))
           .SetAutoCancel(true)
           .SetStyle(bigStyle)
           .SetSound(defaultSoundUri)
           .SetPriority(Convert.ToInt32(NotificationPriority.Max));

            var manager = global::Android.App.Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;

            // Notification channels exist only from Android 8.0 (O); the channel is created with
            // Default importance and raised to Max before it is registered.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var sendingChannel = new NotificationChannel(System.Convert.ToString(FCMNotificationChannelId), "Title", NotificationImportance.Default);
                sendingChannel.Importance = NotificationImportance.Max;

                sendingChannel.EnableLights(true);
                sendingChannel.EnableVibration(true);
                sendingChannel.SetShowBadge(true);
                sendingChannel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });

                if (manager != null)
                {

                    myNotification.SetChannelId(System.Convert.ToString(FCMNotificationChannelId));
                    manager.CreateNotificationChannel(sendingChannel);

                }
            }
            // The fixed id 0 means each call replaces the notification posted by the previous one.
            manager.Notify(0, myNotification.Build());
        }
    }
}
