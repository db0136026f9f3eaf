/*
 * Names two activity-launch choices, numbered 1 and 2; no member equals 0.
 */
namespace BraroVan.MyModels
{
    public enum LaunchActivityEnum
    {
        Razorpay = 1,
        Paytm = 2

    }
}
