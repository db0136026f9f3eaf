using System;
using Android.App;
using Android.Content;
using Android.Gms.Extensions;
using Android.OS;
using AndroidX.Core.App;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using Newtonsoft.Json;
using Plugin.LocalNotifications;
using TelveNex.Droid.BLL;

[assembly: Xamarin.Forms.Dependency(typeof(TelveNex.Droid.Services.LocalNotificationService))]
namespace TelveNex.Droid.Services
{
    /// <summary>
    /// The app's own notifications (INotifyLocal), posted through the NotificationManager on the app's channel.
    /// A notification for a later time is kept in an alarm that hands it to LocalNotificationAlarmReceiver then.
    /// Tapping one opens MainActivity with its customParam.
    /// </summary>
    public class LocalNotificationService : INotifyLocal
    {
        public const string CHANNEL_ID = "LocalNotificationChannel";
        public const string ExtraLocalNotification = "localNotification";
        public const string ActionShowLocalNotification = "com.bratevio.android.ShowLocalNotification";

        static Context context = global::Android.App.Application.Context;

        public void MyLocalNotification(string title, string text, DateTime time)
        {
            Show(title, text, 0, time);
        }

        public void Show(string title, string body, int id = 0)
        {
            Notify(null, id, BuildNotification(title, body, null, false));
        }

        /// <summary>
        /// A time already passed shows the notification at once.
        /// </summary>
        public void Show(string title, string body, int id, DateTime notifyTime)
        {
            if (notifyTime <= DateTime.Now)
            {
                Show(title, body, id);
                return;
            }
            var localNotification = new LocalNotification
            {
                Title = title,
                Body = body,
                Id = id,
                IconId = Resource.Drawable.notificationicon,
                NotifyTime = notifyTime,
            };
            Intent intent = AlarmIntent();
            intent.PutExtra(ExtraLocalNotification, JsonConvert.SerializeObject(localNotification));
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(context, id, intent, PendingIntentFlags.UpdateCurrent);
            ExactAlarm.Set(context, new DateTimeOffset(notifyTime).ToUnixTimeMilliseconds(), pendingIntent);
        }

        /// <summary>
        /// Takes the notification with this id off the shade, and drops it when it is still waiting for its time.
        /// </summary>
        public void Cancel(int id)
        {
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(context, id, AlarmIntent(), PendingIntentFlags.NoCreate);
            if (pendingIntent != null)
            {
                AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
                alarmManager.Cancel(pendingIntent);
            }
            NotificationManager notifManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
            notifManager?.Cancel(id);
        }

        public void CreateNotification(string title, string desc, string customParam)
        {
            Notify(null, (int)NotificationIdConstants.None, BuildNotification(title, desc, customParam, false));
        }

        public void CreateNotificationFullScreen(string title, string desc, string customParam)
        {
            Notify(null, (int)NotificationIdConstants.None, BuildNotification(title, desc, customParam, true));
        }

        /// <summary>
        /// A full-screen notification of raw data (MainActivity gets it as customParam), posted under the given id
        /// and tag, stamped with when (ms since the epoch).
        /// </summary>
        public void CreateNotificationFullScreenNew(long when, string data, int id, string tag)
        {
            NotificationCompat.Builder builder = Builder("Bratevio", "", data, true);
            builder.SetWhen(when);
            Notify(tag, id, builder.Build());
        }

        /// <summary>
        /// A message that came while no page listens: a session request ("@sessd:" and its JSON) goes to the
        /// incoming request handling; anything else is not for a notification.
        /// </summary>
        public void HandleDataReceived(string data)
        {
            const string sessionData = "@sessd:";
            if (string.IsNullOrEmpty(data) || !data.StartsWith(sessionData))
            {
                return;
            }
            string recvdmsg = data.Substring(sessionData.Length);
            SessionRequestObject sro = JsonConvert.DeserializeObject<SessionRequestObject>(recvdmsg);
            if (sro != null)
            {
                new clsSessionRequestDroid().OnMessageReceived(sro, recvdmsg, "");
            }
        }

        /// <summary>
        /// Puts this device's push token into AppObject.FirebaseToken (waits for it a few seconds at most).
        /// </summary>
        public void SetFirebaseTokenToAppObject()
        {
            try
            {
                var getToken = System.Threading.Tasks.Task.Run(async () =>
                {
                    var token = await global::Firebase.Messaging.FirebaseMessaging.Instance.GetToken();
                    return token?.ToString();
                });
                if (getToken.Wait(TimeSpan.FromSeconds(5)) && !string.IsNullOrEmpty(getToken.Result))
                {
                    AppObject.FirebaseToken = getToken.Result;
                    AppObject.FirebaseTokenCreationTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                }
            }
            catch (Exception ex)
            {
                var mss = ex.Message.ToString();
            }
        }

        /// <summary>
        /// The intent the alarm of a later notification delivers (equal for every id, so a request code tells them apart).
        /// </summary>
        internal static Intent AlarmIntent()
        {
            Intent intent = new Intent(context, typeof(LocalNotificationAlarmReceiver));
            intent.SetAction(ActionShowLocalNotification);
            return intent;
        }

        internal static Notification BuildNotification(string title, string body, string customParam, bool fullScreen)
        {
            return Builder(title, body, customParam, fullScreen).Build();
        }

        static NotificationCompat.Builder Builder(string title, string body, string customParam, bool fullScreen)
        {
            createChannel();
            Intent intent = new Intent(context, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            if (!string.IsNullOrEmpty(customParam))
            {
                intent.PutExtra("customParam", customParam);
            }
            PendingIntent contentIntent = PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.UpdateCurrent);

            NotificationCompat.Builder builder = new NotificationCompat.Builder(context, CHANNEL_ID)
                .SetSmallIcon(Resource.Drawable.notificationicon)
                .SetContentTitle(title)
                .SetContentText(body)
                .SetAutoCancel(true)
                .SetContentIntent(contentIntent);
            if (fullScreen)
            {
                builder.SetPriority((int)NotificationPriority.High);
                builder.SetFullScreenIntent(contentIntent, true);
            }
            return builder;
        }

        static void Notify(string tag, int id, Notification notification)
        {
            NotificationManager notifManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
            notifManager?.Notify(tag, id, notification);
        }

        static void createChannel()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationManager notifManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
                if (notifManager != null && notifManager.GetNotificationChannel(CHANNEL_ID) == null)
                {
                    notifManager.CreateNotificationChannel(new NotificationChannel(CHANNEL_ID, "Bratevio", NotificationImportance.High));
                }
            }
        }
    }
}
