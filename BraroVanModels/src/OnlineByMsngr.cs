/*
 * Numbered by position from None at 0 up to ChatApp at 4.
 */
namespace BraroVan.Models
{
    public enum OnlineByMsngr
    {
        None,
        CloseMsngr,
        Yes,
        Calvefen,
        ChatApp
    }
}
