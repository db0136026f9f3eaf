/*
 * Communication channel for a notification, numbered None 0, Email 1, SMS 2.
 */
namespace MzNotificationsModels
{
    public enum NotificationCommMode
    {
        None,
        Email,
        SMS
    }
}
