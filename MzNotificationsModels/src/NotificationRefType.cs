/*
 * Five reference kinds numbered 0 to 4; None is the default.
 */
namespace MzNotificationsModels
{
    public enum NotificationRefType
    {
        None,
        Order,
        OrderDetails,
        ItemNotification,
        CustomOrderItemReading
    }
}
