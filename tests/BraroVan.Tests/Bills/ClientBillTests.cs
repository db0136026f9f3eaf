/*
 * Covers the client's billing screens: the statement, a chat bill with its transcript, and an
 * order bill. It also checks how an ended chat is billed. Sessions and ledger entries are put
 * straight into the server's Store under its Gate, and then the phone is driven to read them back.
 * The phone's output echoes each command after "> ", and Shows and Last cut that output into the
 * screen printed by each "show". AddEndedChat is also used by ExpertBillTests.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BraroVan.Tests.Bills
{
    public class ClientBillTests
    {
        /// <summary>
        /// Asha, user 1001. BenSignsIn below is user 1002, the client in the seeded chat.
        /// </summary>
        static readonly string[] SignIn = { "tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2" };

        static readonly string[] BenSignsIn = { "tap 7", "type 1 ben.carter@example.com", "type 2 Ben12345", "tap 4", "wait 2" };

        /// <summary>
        /// The text from the last "&gt; show" on, which is the final screen printed.
        /// </summary>
        static string Last(string output) => output.Substring(output.LastIndexOf("> show"));

        /// <summary>What each "show" printed, in order (index 1 is the first).</summary>
        internal static string[] Shows(string output) => output.Split("> show").Select(s => s.Split("\n> ")[0]).ToArray();

        /// <summary>
        /// A chat of the client with Meera like the seeded one (Rs 25 a started minute), hired 20 minutes ago, that
        /// lasted seconds, of which paidSeconds were paid, ended as the session store ends it (unbilled); the store.
        /// </summary>
        internal static Store AddEndedChat(Phone phone, long id, long clientId, int seconds, int paidSeconds)
        {
            // The Store is the server's own instance, so every change below is taken under
            // store.Gate, the same lock that the test's later reads use.
            var store = phone.Server.Services.GetRequiredService<Store>();
            lock (store.Gate)
            {
                // The request is copied from seeded session 70001. With seconds 180 and
                // paidSeconds 30, FreeSeconds is 150.
                var s = new SessionRecord { Id = id, ClientId = clientId, ExpertId = 2001, Request = store.FindSession("70001").Request,
                    Accepted = true, Hired = true, HiredOn = DateTime.UtcNow.AddMinutes(-20), FreeSeconds = seconds - paidSeconds };
                store.Sessions[id] = s;
                // EndedOn is written after EndSession, so the bill's duration is exactly the given
                // seconds from HiredOn, whatever EndSession set.
                store.EndSession(s, paidSeconds);
                s.EndedOn = s.HiredOn.Value.AddSeconds(seconds);
            }
            return store;
        }

        [Fact]
        public async Task AClientReadsHerStatementAChatBillWithItsTranscriptAndAnOrderBill()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run(BenSignsIn.Concat(new[] { "menu", "tap 3", "wait 2", "show", "tap 3", "wait 2", "show",
                "tap 1", "wait 2", "show", "back", "back", "wait 1", "tap 2", "wait 2", "show", "quit" }).ToArray());
            var shows = Shows(output);
            // shows[1] is the statement, [2] the chat bill, [3] its transcript and [4] the order
            // bill, following the show steps in order.
            Assert.Contains("Rs 1665.0", shows[1]);
            Assert.Contains("[1] - Order Payment | Astro Meera | - | Rs | 899.0", shows[1]);
            Assert.Contains("[4] - Funds Added | + | Rs | 2500.0", shows[1]);
            Assert.Contains("Chat Session", shows[2]);
            Assert.Contains("9 Min", shows[2]);
            Assert.Contains("Rs 150.0", shows[2]);
            Assert.Contains("=== Chat Transcript ===", shows[3]);
            Assert.Contains("Venus is strong for you from October", shows[3]);
            Assert.Contains("BillingDetailOrderPage", shows[4]);
            Assert.Contains("Love life report | @ Rs 499.0", shows[4]);
        }

        [Fact]
        public async Task AnEndedSessionIsBilledOnceAndItsBillCountsStartedMinutes()
        {
            await using var phone = await Phone.StartAsync();
            // 180 seconds in total, 30 of them paid: a 3-minute chat with one started paid minute.
            var store = AddEndedChat(phone, 70002, 1001, 180, 30);

            var output = phone.Run(SignIn.Concat(new[] { "menu", "tap 3", "wait 2", "tap 1", "wait 2", "show", "back", "back",
                "menu", "tap 3", "wait 2", "show", "quit" }).ToArray());
            var bill = Shows(output)[1];
            Assert.Contains("Total Duration", bill);
            // 30 paid seconds is one started minute, so the bill shows 1 Min and costs 1 × Rs 25 =
            // Rs 25.
            Assert.Matches(new Regex(@"3 Min\s+Paid Duration[^\n]*\n[^\n]*\n[^\n]*\n[^\n]*\n\s+1 Min\s"), bill);
            Assert.Contains("Rs 25.0", bill);
            var statement = Last(output);
            // The statement is read after the bill was opened. 750 − 25 = 725 if Asha holds the Rs
            // 750 that ReadingFormTests reads from her balance.
            Assert.Contains("Rs 725.0", statement);
            Assert.Contains("[1] - Chat Session | Astro Meera | - | Rs | 25.0", statement);
            // One ledger entry for the session, even though both the bill and the statement were
            // opened.
            lock (store.Gate)
                Assert.Single(store.Ledger, e => e.UserId == 1001 && e.RefType == BillingRefType.Session);
        }

        [Fact]
        public async Task AFirstChatsTotalDurationRunsFromTheExpertsAcceptanceAndItsPaidDurationFromTheHire()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Server.Services.GetRequiredService<Store>();
            lock (store.Gate)
            {
                // HiredOn is not set here, so by the time it is read with .Value below, the relays
                // or EndSession must have set it. The session starts with the first-chat free
                // seconds.
                var s = new SessionRecord { Id = 70003, ClientId = 1001, ExpertId = 2001, Request = store.FindSession("70001").Request,
                    CreatedOn = DateTime.UtcNow, FreeSeconds = Store.FirstChatFreeSeconds };
                store.Sessions[s.Id] = s;
                store.Relay(2001, "@sessd:{ \"sid\": \"70003\", \"iuid\": \"1001\", \"cuid\": \"2001\", \"srat\": \"HandShakeConfirmingFromConsultantToClient\" }");
                store.Relay(1001, "@sessd:{ \"sid\": \"70003\", \"iuid\": \"1001\", \"cuid\": \"2001\", \"srat\": \"SessionExpertHired\" }");
                // Ends the session with 60 paid seconds. HiredOn is then moved forward by the free
                // seconds and EndedOn is placed 60 seconds after it, so the paid span is exactly
                // one minute.
                store.EndSession(s, 60);
                s.HiredOn = s.HiredOn.Value.AddSeconds(Store.FirstChatFreeSeconds);
                s.EndedOn = s.HiredOn.Value.AddSeconds(60);
            }

            var output = phone.Run(SignIn.Concat(new[] { "menu", "tap 3", "wait 2", "tap 1", "wait 2", "show", "quit" }).ToArray());
            Assert.Matches(new Regex(@"4 Min\s+Paid Duration[^\n]*\n[^\n]*\n[^\n]*\n[^\n]*\n\s+1 Min\s"), Last(output));
        }

        [Fact]
        public async Task TheStatementPagesBackToTheOldestEntry()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Server.Services.GetRequiredService<Store>();
            // Seventeen order debits of Rs 1 to 17 each, with RefIds 95001–95017, so that the
            // statement needs more than one page.
            lock (store.Gate)
                for (int i = 1; i <= 17; i++)
                    store.DebitClient(new BillingAccount { UserId = 1001, RefType = BillingRefType.Order, RefId = (95000 + i).ToString(),
                        DebitType = DebitType.OrderPayment, DebitINR = i });

            var output = phone.Run(SignIn.Concat(new[] { "menu", "tap 3", "wait 3", "show", "quit" }).ToArray());
            var statement = Last(output);
            // One arrow per row: all 17 entries show, so the statement kept paging until it
            // reached the oldest.
            Assert.Equal(17, Regex.Matches(statement, @"\(FAAngleRight\)").Count);
            // 1 + 2 + … + 17 = 153, and 750 − 153 = 597.
            Assert.Contains("Rs 597.0", statement);
            // The newest entry is listed first: [1] is the Rs 17 debit and [17] the Rs 1 debit.
            Assert.Contains("[1] - Order Payment | - | Rs | 17.0", statement);
            Assert.Contains("[17] - Order Payment | - | Rs | 1.0", statement);
        }
    }
}
