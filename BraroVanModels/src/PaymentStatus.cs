/*
 * Payment states numbered from 0, with one alias and one explicit jump.
 */
namespace BraroVan.Models
{
    public enum PaymentStatus
    {
        PaymentProcessNotInitiated,
        BankAuthorisationSuccessful,
        PaymentReceivedByDD,
        /// <summary>
        /// Alias of PaymentAccepted, so both have the value 10.
        /// </summary>
        FundsAllocatedSuccessfully = PaymentAccepted,
        /// <summary>
        /// Set to 2 plus 2, which is 4, so no member is 3. The members after it count on from 4.
        /// </summary>
        TxnInProgress = PaymentReceivedByDD + 2,
        InternalSettlement,
        InternalSettlementSuccess,
        Blank,
        Received,
        NotReceived,
        PaymentAccepted,
        OverdueReadingOrder,
        Offline,
        PendingFailed,
        PendingFailed2,
        PendingFailed3,
        PaymentPending,
        Successful,
        Pending,
        Failed,
        Cancelled,
        Paid
    }
}
