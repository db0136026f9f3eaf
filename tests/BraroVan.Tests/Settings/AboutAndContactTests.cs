/*
 * Signs a client in and opens two pages from the About menu, checking each web page's title, file
 * and body text, then taps the contact page's two entries. The mail and phone entries show up as
 * "[open]" lines in the output, so they are handed on rather than shown in the app.
 */
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Settings
{
    public class AboutAndContactTests
    {
        [Fact]
        public async Task AboutUsOpensItsWebPagesAndContactHandsMailAndPhoneToThePlatform()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2",
                "menu", "tap 6", "tap 1", "wait 1", "show", "back", "tap 2", "wait 1", "show",
                "menu", "tap 5", "tap 1", "tap 2", "quit");
            Assert.Contains("AboutUsHomePage", output);
            // shows[1] and shows[2] hold the output after the first and second show.
            var shows = output.Split("> show");
            Assert.Contains("=== About Bratevio === BrowseWebPage", shows[1]);
            Assert.Contains("aboutbratevio.htm", shows[1]);
            Assert.Contains("Bratevio connects you with advisors", shows[1]);
            Assert.Contains("=== Privacy Policy === BrowseWebPage", shows[2]);
            Assert.Contains("privacypolicy.htm", shows[2]);
            Assert.Contains("We keep your details to serve your orders", shows[2]);
            Assert.Contains("ContactUsPage", output);
            Assert.Contains("[open] mailto:customercare@support.example", output);
            Assert.Contains("[open] tel:+911005550100", output);
        }
    }
}
