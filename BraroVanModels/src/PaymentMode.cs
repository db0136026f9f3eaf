/*
 * Modes numbered by position, from None at 0 through BNPL at 11.
 */
namespace BraroVan.Models
{
    public enum PaymentMode
    {
        None,
        Razorpay,
        CreditCard,
        NetBanking,
        UPI,
        Wallet,
        PayPal,
        DebitCard,
        InstaBlazeEMI,
        Card,
        IntlCard,
        BNPL
    }
}
