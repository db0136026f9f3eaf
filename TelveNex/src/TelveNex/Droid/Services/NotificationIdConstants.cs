/*
 * Names distinct fixed integers for notification use, with zero meaning none.
 */
namespace TelveNex.Droid.Services
{
    public enum NotificationIdConstants
    {
        None = 0,
        ForegroundService = 9000,
        ForegroundNotificationChannelId = 9001,
        FCMNotificationChannelId = 9002,
    }
}
