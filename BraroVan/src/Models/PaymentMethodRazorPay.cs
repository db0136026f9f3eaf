namespace BraroVan.Models
{
    /// <summary>
    /// The payment method names Razorpay Checkout takes in "prefill.method" (written with ToString(), so the
    /// names stay in Razorpay's lower case).
    /// </summary>
    public enum PaymentMethodRazorPay
    {
        card,
        netbanking,
        upi,
        wallet
    }
}
