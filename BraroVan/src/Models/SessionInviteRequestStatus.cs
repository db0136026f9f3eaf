/*
 * Eleven invite-request states, numbered 0 to 10 in declared order; inserting a member renumbers
 * every member after it.
 */
namespace BraroVan.Models
{
    public enum SessionInviteRequestStatus
    {
        InviteRequestGenerated,
        InviteRequestReceived,
        Created,
        Pending,
        OutGoing,
        InComingNotConcluded,
        OnConfiguration,
        Open,
        Requested,
        Recieved,
        Delivered
    }
}
