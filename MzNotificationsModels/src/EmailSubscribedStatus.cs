/*
 * Email subscription state, numbered None 0, Subscribed 1, Unsubscribed 2.
 */
namespace MzNotificationsModels
{
    public enum EmailSubscribedStatus
    {
        None, Subscribed, Unsubscribed

    }
}
