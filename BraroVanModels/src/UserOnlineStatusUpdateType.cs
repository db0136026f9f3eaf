/*
 * Five update kinds numbered 0 to 4; None is the default.
 */
namespace BraroVan.Models
{
    public enum UserOnlineStatusUpdateType
    {
        None,
        CMNotifRchdAppFlow,
        OnAppStart,
        OnAppSleep,
        OnSuspend
    }
}
