/*
 * Five modes numbered 0 to 4; EmailAddress is the default.
 */
namespace BraroVan.Models
{
    public enum SignUpMode
    {
        EmailAddress,
        Field,
        FacebookAccountUsed,
        SocialMediaSignUp,
        Social
    }
}
