namespace BraroVan.Models
{
    public enum PaymentGateway
    {
        None,
        RazorPay,
        Razorpay
    }
}
