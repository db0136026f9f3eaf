/*
 * Runs two phones against one server for chat requests: the expert's script goes through RunAsync
 * alongside the client's Run, and both pause on conditions over the server's Store. After the
 * scripts finish, each test reads the Store under its Gate to check the session record, ledger
 * entries, balance and rating. The helpers here build the sign-in and request scripts and pick out
 * the session a test created, and PhoneCallTests reuses them.
 */
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Sessions
{
    /// <summary>
    /// A chat between two phones on one server: Ben Carter (client, 1002, had his free chat already) asks Astro Meera
    /// (expert, 2001) from the advisors list; her phone rings through a push message.
    /// </summary>
    public class ChatSessionTests
    {
        internal static readonly string[] ExpertSignsIn = { "tap 7", "type 1 meera.joshi@example.com", "type 2 Meera2024", "tap 4" };

        /// <summary>Signs Ben in, opens the advisors list and asks Astro Meera per minute ("Chat now").</summary>
        internal static readonly string[] ClientAsksForAChat = AsksForAChat("ben.carter@example.com Ben12345");

        /// <summary>
        /// The argument must be an email and a password separated by one space; neither may hold a
        /// space, since only the first two pieces are used.
        /// </summary>
        internal static string[] AsksForAChat(string emailAndPassword) => new[]
        {
            "tap 7", "type 1 " + emailAndPassword.Split(' ')[0], "type 2 " + emailAndPassword.Split(' ')[1], "tap 4", "wait 3", "tap 11", "wait 2", "tap 5", "tap 8"
        };

        /// <summary>
        /// The last session in Values that isn't in the seed's history, or null before the test has
        /// made one, which is why the When conditions use a null check.
        /// </summary>
        internal static SessionRecord Session(Store store) => store.Sessions.Values.LastOrDefault(s => !store.Seed.SessionHistory.Contains(s));

        /// <summary>
        /// Flattens a string script and extra steps, such as When conditions, into one object array
        /// for Run.
        /// </summary>
        internal static object[] Then(string[] first, params object[] rest) => first.Cast<object>().Concat(rest).ToArray();

        [Fact]
        public async Task TheExpertAcceptsTheyChatAndEndingBillsTheClientAndCreditsTheExpertThenTheClientRates()
        {
            await using var client = await Phone.StartAsync();
            var expert = client.Another();
            // Started first and awaited after the client's run, so both scripts run at once; the
            // expert waits for a push to 2001 before opening the notification.
            var expertRun = expert.RunAsync(Then(ExpertSignsIn,
                expert.When(s => s.PushesSent.Any(p => p.Key == 2001), "wait 3"), "notify", "action 1 Accept",
                expert.When(s => Session(s)?.Messages.Count == 1, "wait 1"), "type 4 Hello Ben", "tap 3",
                expert.When(s => Session(s)?.Closed == true, "wait 3"), "show", "quit"));
            // Message counts order the exchange: the client's line makes one, the expert then
            // answers, and the client waits for two.
            var output = client.Run(Then(ClientAsksForAChat,
                client.When(s => Session(s)?.Accepted == true, "wait 2"), "show", "type 3 Hi Meera", "tap 2",
                client.When(s => Session(s)?.Messages.Count == 2, "wait 3"), "show", "tap 1", "tap 2", "wait 6", "show",
                "tap 6", "tap 8", "wait 3", "show", "quit"));
            var expertOutput = await expertRun;

            Assert.Contains("[1] Ben Carter [Decline] [Accept]", expertOutput);
            Assert.Contains("The advisor has accepted the phone request.", output);
            Assert.Contains("- Hello Ben |", output);
            Assert.Contains("Hi Meera", expertOutput);
            Assert.Contains("Your Session with Ben Carter has closed.", expertOutput);
            Assert.Contains("RatingBarPage", output.Substring(output.LastIndexOf("> tap 2")));
            Assert.DoesNotContain("ChatPage", output.Substring(output.LastIndexOf("> tap 2")));

            var store = client.Server.Services.GetService(typeof(Store)) as Store;
            lock (store.Gate)
            {
                var session = Session(store);
                Assert.Equal(0, session.FreeSeconds);
                Assert.True(session.Hired && session.Ended && session.ClientAccountUpdated && session.ExpertAccountUpdated);
                var debit = store.Ledger.Single(e => e.UserId == 1002 && e.RefId == session.Id.ToString());
                var credit = store.Ledger.Single(e => e.UserId == 2001 && e.RefId == session.Id.ToString());
                // Each started minute costs 25, and integer division drops the part minute: 125
                // paid seconds give 125/60+1 = 3 minutes, a 75 debit, a 45 credit and a 1590
                // balance. Exactly 120 seconds also bill 3 minutes.
                Assert.Equal(25m * (session.PaidSeconds / 60 + 1), debit.DebitINR);
                Assert.Equal(debit.DebitINR * 0.6m, credit.CreditINR);
                // Assumes 1665 was the balance of 1002 before and that this debit is its only
                // change.
                Assert.Equal(1665m - debit.DebitINR, store.Find(1002).BalanceINR);
                Assert.Equal(5, store.Ratings.Single(r => r.SessionId == session.Id && r.ExpertUserId == 2001).Stars);
            }
        }

        [Fact]
        public async Task TheExpertDeclinesAFirstChatFromTheNotificationAndTheClientIsTold()
        {
            await using var client = await Phone.StartAsync();
            var expert = client.Another();
            var expertRun = expert.RunAsync(Then(ExpertSignsIn,
                expert.When(s => s.PushesSent.Any(p => p.Key == 2001), "wait 3"), "action 1 Decline", "wait 2", "notify", "quit"));
            // Uses a different client from the shared script, and the expert declines the request
            // from the notification's action.
            var output = client.Run(Then(AsksForAChat("asha.rao@example.com Asha1234"),
                client.When(s => Session(s)?.Response.ToString() == "Declined", "wait 3"), "show", "quit"));
            var expertOutput = await expertRun;

            Assert.Contains("no notifications", expertOutput.Substring(expertOutput.LastIndexOf("> notify")));
            Assert.Contains("Request declined by Astro Meera", output.Substring(output.LastIndexOf("> show")));
            var store = client.Server.Services.GetService(typeof(Store)) as Store;
            lock (store.Gate)
                Assert.Equal(Store.FirstChatFreeSeconds, Session(store).FreeSeconds);
        }

        [Fact]
        public async Task WithoutAnAnswerTheRequestIsClearedOnTheExpertsPhoneAndTheClientIsToldTheExpertIsNotOnline()
        {
            await using var client = await Phone.StartAsync();
            var expert = client.Another();
            var expertRun = expert.RunAsync(Then(ExpertSignsIn,
                expert.When(s => s.PushesSent.Any(p => p.Key == 2001), "wait 3"), "notify", "wait 45", "notify", "quit"));
            // No step answers the request; the client only waits before the final show.
            var output = client.Run(Then(ClientAsksForAChat, "wait 110", "show", "quit"));
            var expertOutput = await expertRun;

            Assert.Contains("[1] Ben Carter [Decline] [Accept]", expertOutput);
            // The expert's notification is gone by its later check.
            Assert.Contains("no notifications", expertOutput.Substring(expertOutput.LastIndexOf("> notify")));
            Assert.Contains("Expert does not seem to be online.", output.Substring(output.LastIndexOf("> show")));
        }

        [Fact]
        public async Task AClientWithoutFundsForTheRateIsNotConnected()
        {
            await using var client = await Phone.StartAsync();
            // The same steps as the shared request script, for user 1003.
            var output = client.Run("tap 7", "type 1 chitra.nair@example.com", "type 2 Chitra99", "tap 4", "wait 3", "tap 11", "wait 2",
                "tap 5", "tap 8", "wait 4", "show", "quit");
            // The request stops at SessionProviderPage without creating a session record for
            // client 1003.
            Assert.Contains("SessionProviderPage", output.Substring(output.LastIndexOf("> show")));
            var store = client.Server.Services.GetService(typeof(Store)) as Store;
            lock (store.Gate)
                Assert.DoesNotContain(store.Sessions.Values, s => s.ClientId == 1003);
        }
    }
}
