/*
 * Requests a password reset, first for one address and then for the seeded member's. It sets a new
 * password by posting the emailed code to the server's reset form, then signs in on the phone with
 * that new password.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Account
{
    public class ForgotPassTests
    {
        [Fact]
        public async Task TheResetLinkSetsANewPasswordThatSignsIn()
        {
            await using var phone = await Phone.StartAsync();
            // The success text is only looked for somewhere in the whole output, so this checks
            // that some request succeeded, not which of the two.
            var sent = phone.Run("tap 7", "tap 5", "type 1 ben.carter@example.com", "tap 2", "wait 2", "type 1 asha.rao@example.com", "tap 2", "wait 2", "show", "quit");
            Assert.Contains("Password reset link is successfully sent", sent);

            using var http = new HttpClient();
            // The code comes from phone.SentTo for the member's email, so this post must follow
            // the Run above that made the server send it.
            var page = await http.PostAsync(ServerHost.BoundUrl(phone.Server) + "account/resetpassword", new FormUrlEncodedContent(
                new Dictionary<string, string> { ["code"] = phone.SentTo("asha.rao@example.com"), ["password"] = "Asha5678" }));
            Assert.Contains("Your password has been changed", await page.Content.ReadAsStringAsync());

            var output = phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha5678", "tap 4", "wait 2", "show", "quit");
            // Only the text after the last "> show" is checked, which is the screen after the
            // sign-in with the new password.
            Assert.Contains("HomeNPage", output.Substring(output.LastIndexOf("> show")));
        }
    }
}
