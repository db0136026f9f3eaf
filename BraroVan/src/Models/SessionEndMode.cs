/*
 * PaidDurationExceeded is 0, so an end mode that was never set reads as it.
 */
namespace BraroVan.Models
{
    public enum SessionEndMode
    {
        PaidDurationExceeded,
        InitiatedFromPopup,
        ExpertDiscRule
    }
}
