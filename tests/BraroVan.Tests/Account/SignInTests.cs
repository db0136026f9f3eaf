/*
 * Checks sign-in against the seeded member. A correct password reaches the home page and is
 * remembered for the next run. A wrong one keeps the sign-in page up with its error.
 */
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Account
{
    public class SignInTests
    {
        [Fact]
        public async Task ASeedMemberSignsInAndTheNextStartSignsInByItself()
        {
            await using var phone = await Phone.StartAsync();
            var first = phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2", "show", "quit");
            Assert.Contains("=== Sign in === SignInNPage", first);
            // Substring from the last "> show" so that only the final screen is checked, not pages
            // printed earlier in the run.
            Assert.Contains("HomeNPage", first.Substring(first.LastIndexOf("> show")));

            // No sign-in steps here. Reaching HomeNPage without SignInNPage ever showing means the
            // earlier sign-in persisted on the phone.
            var next = phone.Run("wait 2", "show", "quit");
            Assert.DoesNotContain("SignInNPage", next);
            Assert.Contains("HomeNPage", next.Substring(next.LastIndexOf("> show")));
        }

        [Fact]
        public async Task AWrongPasswordIsRefusedOnTheSignInPage()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 wrong-one", "tap 4", "wait 2", "show", "quit");
            // Both asserts look only at the last screen, so the error must still be on the sign-in
            // page and not on one shown earlier.
            var last = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("SignInNPage", last);
            Assert.Contains("Invalid Email Address or Password", last);
        }
    }
}
