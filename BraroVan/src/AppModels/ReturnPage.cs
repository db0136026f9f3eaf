/*
 * Named return destinations, starting from None as the default.
 */
namespace BraroVan.AppModels
{
    public enum ReturnPage
    {
        None,
        HomePage,
        MailBox,
        ExpertEarnings
    }
}
