/*
 * Put 24 threads in a client's mailbox, then check the envelope count, the list's paging and the
 * count after one thread is read.
 */
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.MailBox
{
    public class ThreadListTests
    {
        [Fact]
        public async Task TheEnvelopeCountsUnreadThreadsAndTheListLoadsItsNextPageAtTheEnd()
        {
            await using var phone = await Phone.StartAsync();
            // Each message has its own post request id, so each makes its own thread.
            for (int i = 1; i <= 24; i++)
                phone.Send("2002", "1001", "About question " + i, "q" + i);
            var output = phone.Run(MailBoxSteps.Asha.Then("show", "tap 3", "wait 2", "show", "tap 1", "wait 1", "back", "back", "wait 1", "show", "quit"));

            // 24 new threads and one unread thread already in the mailbox give 25.
            Assert.Contains("(FAEnvelope) | 25", output.Shown(3));
            var list = output.Shown(2);
            Assert.Contains("MessagesPage", list);
            Assert.Contains("[1] - Pandit Ravi", list);
            Assert.Contains("About question 24", list);
            // The 25th row appears only if the list loaded past its first page.
            Assert.Contains("[25] - Astro Meera", list);
            // Opening one thread and going back reads it: 25 − 1 = 24.
            Assert.Contains("(FAEnvelope) | 24", output.Shown());
        }
    }
}
