/*
 * Numbered by declaration order: None is 0 and NotificationReceiveAction is 1.
 */
namespace BraroVan.Models
{
    public enum CMNotificationReceiveAction
    {
        None,
        NotificationReceiveAction
    }
}
