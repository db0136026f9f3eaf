/*
 * Signs in, logs out from the menu, then runs the phone again with no sign-in steps. It checks
 * that both times the app ends on the intro page.
 */
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Account
{
    public class LogOutTests
    {
        [Fact]
        public async Task LogOutFromTheMenuLeadsToTheIntroAndTheNextStartStaysThere()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2",
                "menu", "tap 1", "wait 1", "show", "tap 2", "wait 2", "show", "quit");
            Assert.Contains("<Log out>", output);
            Assert.Contains("IntroShowPage", output.Substring(output.LastIndexOf("> show")));

            // A second Run on the same phone. Its output must never show the home page, so the
            // logout has to have cleared whatever sign-in state an earlier run kept.
            var next = phone.Run("wait 2", "show", "quit");
            Assert.DoesNotContain("HomeNPage", next);
            Assert.Contains("IntroShowPage", next.Substring(next.LastIndexOf("> show")));
        }
    }
}
