/*
 * Ten response values, numbered 0 to 9 in declared order; None is 0 and is the default.
 */
namespace BraroVan.Models
{
    public enum SessionRequestResponseStatus
    {
        None,
        Accepted,
        NoResponse,
        Declined,
        SessionRequestAccepted,
        Accept,
        Reject,
        No_Response,
        Decline,
        Ignored
    }
}
