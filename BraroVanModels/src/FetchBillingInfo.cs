/*
 * Values run from None at 0 to FromServer at 5, in declared order.
 */
namespace BraroVan.Models
{
    public enum FetchBillingInfo
    {
        None,
        OnlyCurrentBalance,
        BillingAccount,
        Details,
        Client,
        FromServer
    }
}
