/*
 * Billing reference kinds numbered by position, from None at 0 to QOrderRef at 15. Inserting a
 * member renumbers the ones after it.
 */
namespace BraroVan.Models
{
    public enum BillingRefType
    {
        None,
        Session,
        Appointment,
        Expense,
        Order,
        OrderItem,
        ClientService,
        Product,
        POST,
        UNLISTED,
        AD,
        FreeSessionCBP,
        TransactionRef,
        QOpenOrderRef,
        QPendingRef,
        QOrderRef
    }
}
