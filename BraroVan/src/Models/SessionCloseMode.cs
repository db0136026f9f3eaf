/*
 * Four session close modes, numbered 0 to 3 in declared order.
 */
namespace BraroVan.Models
{
    public enum SessionCloseMode
    {
        TimerMoving,
        DoNotExtendDurationPopupTimedOut,
        ClosedFromPopupAfterSessionEndWasCalled,
        ExpertExtendNoConfirm
    }
}
