/*
 * Open links while the app runs, then start the app with a deep-link argument and check which page
 * each leads to.
 */
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.MailBox
{
    public class DeepLinkTests
    {
        [Fact]
        public async Task LinksOpenTheirPagesInTheRunningAppAndAtTheStart()
        {
            await using var phone = await Phone.StartAsync();
            var running = phone.Run(MailBoxSteps.Asha.Then("open https://www.store.example/messages/thread/50001", "wait 2", "show",
                "back", "open https://www.store.example/dpl/billing/expertEarnings", "wait 2", "show",
                "back", "open https://www.store.example/m/", "wait 2", "show", "quit"));
            // Shown(3) is the first of the three shows, the thread link, and it opens the Messages
            // page.
            Assert.Contains("=== Messages === MessagesPage", running.Shown(3));
            Assert.Contains("ExpertEarningsPage", running.Shown(2));
            Assert.Contains("HomeNPage", running.Shown());

            // The app is started again with the argument, so the link is taken at start rather
            // than while running.
            var started = phone.RunWith("--deepLinkParam 0", "wait 3", "show", "quit");
            Assert.Contains("=== Messages === MessagesPage", started.Shown());
        }
    }
}
