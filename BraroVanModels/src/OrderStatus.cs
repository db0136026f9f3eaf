/*
 * Order states numbered by position, from None at 0 to PaymentReceived at 7.
 */
namespace BraroVan.Models
{
    public enum OrderStatus
    {
        None,
        PendingPayment,
        OrderBookedPending,
        OrderBooked,
        InProcess_PaymentModeSelected,
        IncompletePendingPayment,
        CancelRecieved,
        PaymentReceived
    }
}
