/*
 * Enums that classify members by order and payment history, by member type, and by which records a
 * member search uses. All are numbered implicitly from None at 0.
 */
namespace MzNotificationsModels
{
    public enum MemberOrderPlacedStatus
    {
        None,
        MemberWhoHasPlacedPaidOrderOnce,
        MemberWhoHasPlacedOrderButNotPaidOnce,
        MemberWhoHasNeverPlacedPaidOrder


    }

    public enum MemberType
    {
        None, User, Expert,
        UserButNotExpert

    }
    public enum MemberSearchBy
    {
        None, SearchByOrders, SearchByCart

    }
}
