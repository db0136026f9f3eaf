/*
 * Names sign-up progress steps, from None (0) through MessengerInfoFeteched (4).
 */
namespace BraroVan.ViewModels
{
    public enum SignUpReturnStatus { None, AddMeDone, AccessTokenGenerated, ClientCurrentBalanceFetched, MessengerInfoFeteched }
}
