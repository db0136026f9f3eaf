/*
 * None 0, SMS 1, Email 2, EmailAddress 3. Email and EmailAddress are distinct values.
 */
namespace BraroVan.Models
{
    public enum OTPCommMode
    {
        None,
        SMS,
        Email,
        EmailAddress
    }
}
