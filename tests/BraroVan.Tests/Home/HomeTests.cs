/*
 * Check the home page after sign-in: the expert's dashboard, the badges, the banners and tiles,
 * the hamburger menu, and a sun sign's daily and weekly forecasts. Each test reads a screen by
 * cutting the output at the first or the last "> show".
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Home
{
    public class HomeTests
    {
        [Fact]
        public async Task AnExpertsHomeShowsTheDashboardAndBackHidesTheMenu()
        {
            // This sign-in is an expert account, so the dashboard path is exercised.
            await using var phone = await Phone.StartAsync();
            var output = phone.Run("tap 7", "type 1 meera.joshi@example.com", "type 2 Meera2024", "tap 4", "wait 2", "show",
                "menu", "back", "show", "quit");
            // From the first show onward; the later screen also falls in this text, so the checks
            // below look for text that both screens may share.
            var home = output.Substring(output.IndexOf("> show"));
            // The whole output is searched, so an exception printed on any step fails the test.
            Assert.DoesNotContain("NullReferenceException", output);
            // The server's enabled banners join the default one; its disabled banner does not.
            Assert.DoesNotContain("Money & Investments", home);
            foreach (var shown in new[] { "Free 3 minutes on your first chat", "Love & Relationships | Talk to a love expert now",
                "Career questions? | Find the right time to make your move", "Chat now | First 3 min free", "Talk now | First 1 min free",
                "Email report | Starts at Rs 250", "Love Life", "| More", "Aries", "Pisces", "| Advisors", "| Pujas", "| Questions", "| My Readings" })
                Assert.Contains(shown, home);
            // No count is set yet, so neither badge shows a number.
            Assert.Matches(new Regex(@"\(FAShoppingCart\)\r?\n  \[3\] \(FAEnvelope\)\r?\n"), home);

            // After back, the last show must still be the home page, with the menu closed.
            var afterBack = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("=== bratevio === HomeNPage", afterBack);
            Assert.DoesNotContain("home screen", afterBack);
        }

        [Fact]
        public async Task TheHamburgerOpensTheMenu()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2", "tap 1", "show", "quit");
            // The menu is printed as shown over the home page, which confirms it opened on top of
            // it rather than replacing it.
            Assert.Contains("=== XamarinCRM === MenuPage (menu shown over bratevio", output.Substring(output.LastIndexOf("> show")));
        }

        [Fact]
        public async Task ASunSignShowsItsDailyThenWeeklyForecast()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2",
                "tap 26", "wait 2", "show", "tap 14", "wait 2", "show", "quit");
            // The first show is the daily page; the last one, after tap 14, is the weekly page of
            // the same sign.
            var daily = output.Substring(output.IndexOf("> show"));
            Assert.Contains("=== Leo Daily Horoscope === SunSignPage", daily);
            Assert.Contains("Your ideas get the spotlight today.", daily);
            var weekly = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("=== Leo Weekly Horoscope === SunSignPage", weekly);
            Assert.Contains("Creative work goes well; share it.", weekly);
        }
    }
}
