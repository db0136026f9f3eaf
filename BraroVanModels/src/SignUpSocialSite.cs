/*
 * Facebook is 0 and FB is 1, so they compare unequal.
 */
namespace BraroVan.Models
{
    public enum SignUpSocialSite
    {
        Facebook,
        FB
    }
}
