namespace BraroVan.Models
{
    public enum PaymentGateway
    {
        None,
        RazorPay,
        // The Android head's spelling of the same gateway.
        Razorpay = RazorPay
    }
}
