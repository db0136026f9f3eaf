/*
 * Run a client's and an expert's phones against one server and check the mailbox threads: replies,
 * the expert's offer price, live delivery, marking unread, deleting, and loading older messages.
 * Another gives a second phone on the same server, so what one side sends shows up on the other.
 * Where both run at once, steps tied to server state with When order the two runs.
 */
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.MailBox
{
    public class ThreadTests
    {
        [Fact]
        public async Task AClientRepliesAndTheExpertAnswersWithAnOfferPriceOnlyAnExpertCanGive()
        {
            await using var asha = await Phone.StartAsync();
            // The expert's phone shares the client's server, so both sides see the same mailbox
            // data.
            var meera = asha.Another();

            var client = asha.Run(MailBoxSteps.Asha.Then("tap 3", "tap 1", "wait 1", "show",
                "type 5 Thank you, please go ahead.", "tap 6", "wait 1", "tap 8", "show", "quit"));
            // Rs 500 shows as $ 6.01; the later offer of Rs 750 shows as $ 9.01.
            Assert.Contains("Rs 500.00 | ($ 6.01) | [4] <Buy now>", client.Shown(2));
            var replied = client.Shown();
            Assert.Contains("[5] - Thank you, please go ahead.", replied);
            // The client's reply has no offer line; only the expert can attach a price.
            Assert.DoesNotContain("My offer", replied);

            // 1e30 is typed into the price field first and then replaced by 750, so only Rs 750
            // must reach the offer.
            var expert = meera.Run(MailBoxSteps.Meera.Then("show", "tap 3", "show", "tap 1", "wait 1",
                "tap 7", "type 6 1e30", "type 6 750", "type 5 A full year forecast as well, for this price.", "tap 7", "wait 1", "show", "quit"));
            // The expert's envelope counts the one thread the client just replied in.
            Assert.Contains("(FAEnvelope) | 1", expert.Shown(3));
            Assert.Contains("[1] - Asha Rao | Thank you, please go ahead.", expert.Shown(2));
            Assert.Contains("A full year forecast as well, for this price. | ", expert.Shown());
            Assert.Contains("Rs 750.0", expert.Shown());

            // The client's phone runs again; the leading wait lets the expert's new offer arrive
            // before the first show.
            var offered = asha.Run("wait 2", "show", "tap 3", "tap 1", "wait 1", "show", "quit");
            Assert.Contains("(FAEnvelope) | 1", offered.Shown(2));
            Assert.Contains("Rs 750.00 | ($ 9.01) | [7] <Buy now>", offered.Shown());
        }

        [Fact]
        public async Task ANewMessageComesLiveToTheTopOfTheOtherSidesOpenMailBox()
        {
            await using var asha = await Phone.StartAsync();
            var meera = asha.Another();
            asha.Send("1002", "2001", "Hello from Ben");
            // The expert's run starts without being awaited; its step waits on the server until
            // the first mailbox holds three lines before showing again.
            var expertRun = meera.RunAsync(MailBoxSteps.Meera.Then("tap 3", "wait 1", "show").Concat(new object[]
                { meera.When(s => s.MailBoxes[0].Lines.Count == 3, "wait 2"), "show", "quit" }).ToArray());
            // The client's first step is tied to the server holding a hub connection for 2001, so
            // the reply is sent only once the expert's side is listening.
            asha.Run(new object[] { asha.When(s => s.HubClients.Values.Any(c => c.UserId == 2001), "wait 3") }.Concat(
                MailBoxSteps.Asha.Then("tap 3", "tap 1", "wait 1", "type 5 Is Friday fine?", "tap 6", "wait 1", "quit")).ToArray());
            var expert = await expertRun;
            // Before the reply, the top thread is the message sent from 1002.
            Assert.Contains("[1] - Ben Carter | Hello from Ben", expert.Shown(2));
            // After the reply, the client's thread has come to the top of the expert's open list.
            Assert.Contains("[1] - Asha Rao | Is Friday fine?", expert.Shown());
        }

        [Fact]
        public async Task MarkedUnreadTheThreadCountsAgainAndDeletedItLeavesTheList()
        {
            await using var phone = await Phone.StartAsync();
            // The first half marks the thread unread and goes back; the second half deletes it,
            // confirms, and returns to the list.
            var output = phone.Run(MailBoxSteps.Asha.Then("show", "tap 3", "tap 1", "wait 1", "tap 1", "tap 9", "back", "back", "wait 1", "show",
                "tap 3", "tap 1", "wait 1", "tap 1", "tap 10", "tap 2", "wait 1", "show", "back", "wait 1", "tap 3", "wait 1", "show", "quit"));
            Assert.Contains("(FAEnvelope) | 1", output.Shown(4));
            // The count is 1 again after the thread was opened, because it was marked unread.
            Assert.Contains("(FAEnvelope) | 1", output.Shown(3));
            Assert.Contains("Are you sure you want to delete", output);
            Assert.Contains("MessagesPage", output.Shown(2));
            // Deleting the only thread leaves the list empty.
            Assert.Contains("No data exists", output.Shown());
            Assert.DoesNotContain("Astro Meera", output.Shown());
        }

        [Fact]
        public async Task OlderMessagesLoadWhenTheFirstShownComesIntoView()
        {
            await using var phone = await Phone.StartAsync();
            // No post request id is given, so all 25 lines go into one thread.
            for (int i = 1; i <= 25; i++)
                phone.Send("2002", "1001", "Line " + i);
            var output = phone.Run(MailBoxSteps.Asha.Then("tap 3", "tap 1", "wait 2", "show", "quit"));
            Assert.Contains("[2] - Line 1 |", output.Shown());
            Assert.Contains("[26] - Line 25 |", output.Shown());
        }
    }
}
