/*
 * Turns the broadcast from an alarm set by LocalNotificationService.Show into a posted
 * notification. It reads the serialized LocalNotification from the intent extra and posts it under
 * that Id with the app's builder, with no customParam and not full screen.
 */
using Android.App;
using Android.Content;
using Newtonsoft.Json;
using Plugin.LocalNotifications;

namespace TelveNex.Droid.Services
{
    /// <summary>
    /// Posts a notification LocalNotificationService set for a later time, when its alarm goes off.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class LocalNotificationAlarmReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            string json = intent?.GetStringExtra(LocalNotificationService.ExtraLocalNotification);
            // A broadcast whose extra is missing or empty posts nothing.
            if (string.IsNullOrEmpty(json))
            {
                return;
            }
            LocalNotification localNotification = JsonConvert.DeserializeObject<LocalNotification>(json);
            NotificationManager notifManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
            notifManager?.Notify(localNotification.Id, LocalNotificationService.BuildNotification(localNotification.Title, localNotification.Body, null, false));
        }
    }
}
