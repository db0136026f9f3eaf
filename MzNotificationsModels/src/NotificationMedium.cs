/*
 * Notification medium, with the same members and values as NotificationCommMode: None 0, Email 1,
 * SMS 2.
 */
namespace MzNotificationsModels
{
    public enum NotificationMedium
    {
        None,
        Email,
        SMS
    }
}
