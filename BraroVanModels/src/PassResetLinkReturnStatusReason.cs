/*
 * UserNotExists is 0, so an unset reason reads as UserNotExists.
 */
namespace BraroVan.Models
{
    public enum PassResetLinkReturnStatusReason
    {
        UserNotExists,
        ErrorInGeneratingToken
    }
}
