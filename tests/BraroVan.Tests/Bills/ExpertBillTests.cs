/*
 * Signs in as the expert Meera and reads her screens: the earnings statement, an order earnings
 * bill, her client sessions by status, and a client's reading details. Data is seeded through
 * ClientBillTests.AddEndedChat, and the output is split with ClientBillTests.Shows.
 */
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Bills
{
    public class ExpertBillTests
    {
        static readonly string[] SignIn = { "tap 7", "type 1 meera.joshi@example.com", "type 2 Meera2024", "tap 4", "wait 2" };

        [Fact]
        public async Task AnExpertIsCreditedHisShareOfAnEndedSessionOnceAndReadsAnOrderEarningsBill()
        {
            await using var phone = await Phone.StartAsync();
            // A 570-second chat for client 1002 with every second paid, so FreeSeconds is 0.
            var store = ClientBillTests.AddEndedChat(phone, 70003, 1002, 570, 570);

            // The earnings page is opened twice so that the single ledger assert below can show
            // that the second visit did not credit the session again.
            var output = phone.Run(SignIn.Concat(new[] { "menu", "tap 6", "wait 2", "show", "back", "menu", "tap 6", "wait 2", "show",
                "tap 2", "wait 2", "show", "quit" }).ToArray());
            var shows = ClientBillTests.Shows(output);
            // shows[1] and shows[2] are the two visits to the earnings page, and shows[3] is the
            // order earnings bill opened from the second.
            Assert.Contains("Unpaid Earnings", shows[1]);
            Assert.Contains("Rs 4350.0", shows[1]);
            Assert.Contains("[1] - Chat Session | Ben Carter | + | Rs | 150.0", shows[1]);
            Assert.Contains("Rs 4350.0", shows[2]);
            Assert.Contains("Expert Earnings", shows[3]);
            Assert.Contains("Love life report | @ Rs 499.0", shows[3]);
            // The Rs 150 credit under Ben Carter appears exactly once in the ledger.
            lock (store.Gate)
                Assert.Single(store.Ledger, e => e.UserId == 2001 && e.CScreenName == "Ben Carter" && e.CreditINR == 150);
        }

        [Fact]
        public async Task AnExpertSeesHisClientSessionsPendingAndCompleted()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run(SignIn.Concat(new[] { "menu", "tap 5", "wait 2", "show", "tap 2", "wait 2", "show", "quit" }).ToArray());
            var shows = ClientBillTests.Shows(output);
            // shows[1] is the first sessions list and shows[2] the list after the second tab. Each
            // one must hold one reading and not the other.
            Assert.Contains("Marriage compatibility match | Ben Carter", shows[1]);
            Assert.DoesNotContain("Love life report", shows[1]);
            Assert.Contains("Love life report | Ben Carter", shows[2]);
            Assert.DoesNotContain("Marriage compatibility match", shows[2]);
        }

        [Fact]
        public async Task AnExpertReadsTheSubscriberDetailsOfAClientsReading()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run(SignIn.Concat(new[] { "menu", "tap 5", "wait 2", "tap 4", "wait 2", "show", "quit" }).ToArray());
            var details = ClientBillTests.Shows(output)[1];
            Assert.Contains("OrderReadingDetailsPage", details);
            Assert.Contains("Please match my chart with my partner Emma's", details);
        }
    }
}
