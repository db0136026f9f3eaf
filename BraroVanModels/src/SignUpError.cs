/*
 * Fourteen outcomes numbered 0 to 13; None (0) and NoError (4) differ, as do EmailExists,
 * EmailAddressExists and EmailAlreadyExists.
 */
namespace BraroVan.Models
{
    public enum SignUpError
    {
        None,
        EmailAddressExists,
        PhoneExists,
        NotVarifiedByServerSide,
        NoError,
        EmailNotAvailable,
        ScreenNameNotAvailable,
        EmailAddress,
        ScreenName,
        IsUserException,
        EmailExists,
        ScreenNameExists,
        OTPVerificationNotDone,
        EmailAlreadyExists
    }
}
