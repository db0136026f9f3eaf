using System;
using System.Text.RegularExpressions;

namespace BraroVan.Helpers.General
{
    public class gnFunctions
    {
        public gnFunctions()
        {
        }

        /// <summary>
        /// True for one address of the form local@domain.tld: no spaces, one "@", a dot in the
        /// domain part, e.g. "a.b@mail.example" is valid and "a@b", "a b@c.d" or "" are not.
        /// </summary>
        public bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email)) return false;
            try
            {
                return Regex.IsMatch(email.Trim(),
                    @"^[^@\s]+@[^@\s]+\.[^@\s\.]+$",
                    RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(250));
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
    }
}
