/*
 * Has no None member, so a default value reads as SessionRequest, which is 0.
 */
namespace BraroVan.Models
{
    public enum CustomCMDataType
    {
        SessionRequest,
        ApplinkCM
    }
}
