/*
 * SMS subscription state, with the same members and values as EmailSubscribedStatus.
 */
namespace MzNotificationsModels
{
    public enum SMSSubscribedStatus
    {
        None, Subscribed, Unsubscribed

    }
}
