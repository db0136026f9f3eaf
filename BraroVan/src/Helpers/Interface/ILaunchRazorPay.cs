/*
 * Starts a Razorpay payment for an order with email and contact prefilled.
 */
using BraroVan.Models;

namespace BraroVan.Helpers.Interface
{
    public interface ILaunchRazorPay
    {
        void StartPaymentRazorpayWithStandardBinding(obOrder _obOrder,string prefillemail,string prefillcontact);
    }
}
