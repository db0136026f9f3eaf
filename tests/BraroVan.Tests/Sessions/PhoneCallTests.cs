/*
 * Tests phone sessions end to end in three ways: two scripted phones with the expert's script
 * running concurrently, a run inside this process with the one-step flag, and a client who ends
 * before any answer. Scripts pause on conditions over the server's Store, and afterwards the Store
 * is read under Gate for the recorded call, the session, ledger entries and rating. Session, Then
 * and ExpertSignsIn come from ChatSessionTests, and AsksForACall comes from ConfirmPhoneNoTests.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Pages.Call;
using BraroVan.Pages.CustomControl;
using BraroVan.Server;
using BraroVan.Tests.PhoneNumbers;
using BraroVan.Tests.Support;
using BraroVan.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Xamarin.Forms;
using Xunit;
using static BraroVan.Tests.Sessions.ChatSessionTests;
using static BraroVan.Tests.Support.InProcess;

namespace BraroVan.Tests.Sessions
{
    /// <summary>
    /// Phone sessions: Ben Carter (client, 1002, had a phone session before, so his call is paid from the first
    /// second) calls Astro Meera (expert, 2001) from the advisors list ("Talk now"); her app is in the background,
    /// so her phone rings with the incoming-call screen; the telephony stand-in connects the two numbers.
    /// </summary>
    public class PhoneCallTests
    {
        [Fact]
        public async Task TheExpertAcceptsTheCallIsConnectedAndEndingItBillsTheRealTimeThenTheClientRates()
        {
            await using var client = await Phone.StartAsync();
            var expert = client.Another();
            // The expert's script waits for a push to 2001 and taps [2], the incoming-call
            // screen's Accept, then opens the earnings page after the session ends.
            var expertRun = expert.RunAsync(Then(ExpertSignsIn, "wait 2", "back",
                expert.When(s => s.PushesSent.Any(p => p.Key == 2001), "wait 3"), "show", "tap 2",
                expert.When(s => Session(s)?.Ended == true, "wait 3"), "show", "tap 1", "wait 3", "show", "quit"));
            // The client's show waits until one call is recorded.
            var output = client.Run("tap 7", "type 1 ben.carter@example.com", "type 2 Ben12345", "tap 4", "wait 3", "tap 12", "wait 2",
                "tap 5", "tap 7", "wait 2", "tap 2", client.When(s => s.PhoneCalls.Count == 1, "wait 3"), "show", "tap 1", "wait 3", "show",
                "tap 6", "tap 8", "wait 3", "show", "quit");
            var expertOutput = await expertRun;

            // Only the ringing screen's text before its Accept button is searched for the caller's
            // name.
            var ringing = expertOutput.Substring(expertOutput.IndexOf("=== IncomingCallSpecialActivity"));
            Assert.Contains("Ben Carter", ringing.Substring(0, ringing.IndexOf("[2] <Accept>")));
            Assert.Contains("You will be receving the call shortly", expertOutput);
            Assert.Contains("The advisor has accepted the phone request.", output);
            Assert.Contains("You will be receiving the call shortly.", output);
            Assert.Contains("RatingBarPage", output.Substring(output.LastIndexOf("> tap 1")));
            Assert.Contains("ClientBillingPage", output.Substring(output.LastIndexOf("> tap 8")));
            Assert.Contains("ExpertEarningsPage", expertOutput.Substring(expertOutput.LastIndexOf("> tap 1")));

            var store = client.Server.Services.GetRequiredService<Store>();
            lock (store.Gate)
            {
                var session = Session(store);
                var call = store.PhoneCalls[session.Id];
                Assert.Equal("+1-2025550143", call.ClientNo);
                Assert.Equal("+91-9800000101", call.ExpertNo);
                // Paid time is the whole seconds between connecting and ending, with the cast
                // dropping the fraction: 65.9 s gives 65.
                Assert.Equal((int)(call.EndedOn.Value - call.ConnectedOn).TotalSeconds, session.PaidSeconds);
                var debit = store.Ledger.Single(e => e.UserId == 1002 && e.RefId == session.Id.ToString());
                var credit = store.Ledger.Single(e => e.UserId == 2001 && e.RefId == session.Id.ToString());
                // The fee multiplies the started minutes: at 30 a minute, 65 s is 65/60+1 = 2
                // minutes, a 60 debit and a 36 credit.
                Assert.Equal(session.Request.SessionFeesINR * (session.PaidSeconds / 60 + 1), debit.DebitINR);
                Assert.Equal(debit.DebitINR * 0.6m, credit.CreditINR);
                Assert.Equal(1665m - debit.DebitINR, store.Find(1002).BalanceINR);
                Assert.Equal(5, store.Ratings.Single(r => r.SessionId == session.Id).Stars);
            }
        }

        /// <summary>
        /// The direct call (CallV1Page), which the app takes when App.CallToExpertInOneStep is set; nothing in the app
        /// sets it, so the flag is set here and the client's request runs in this process from the session provider.
        /// </summary>
        [Fact]
        public async Task WithTheOneStepFlagTheClientsCallScreenConnectsTheCallDirectlyAndEndingItAsksForARating()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Server.Services.GetRequiredService<Store>();
            using (InProcess.UseServerOf(phone))
            {
                // A static flag shared by every test in the process, so the finally below clears
                // it even when an assertion fails.
                BraroVan.App.CallToExpertInOneStep = true;
                try
                {
                    // The callback fills the rest of the request before the provider page is
                    // pushed: per-minute charging at 30 and the client's number.
                    var app = ConfirmPhoneNoTests.AsksForACall(store, request =>
                    {
                        request.SessionChargeType = SessionChargeType.PerMinute;
                        request.SessionFeesINR = 30m;
                        request.InitiatorPhone = new PhoneOb { PhoneNo = "+919800000001" };
                    });
                    // Waits until the top page's view model is the direct call screen and its
                    // first leg has started.
                    Until(() => Top(app) is CallV1ViewModel call && call.IsFirstLegInitiated);
                    // EndsWith keeps the check free of how the Store formats the country code;
                    // exactly one call must exist.
                    lock (store.Gate)
                        Assert.EndsWith("9800000001", store.PhoneCalls.Values.Single().ClientNo);
                    OnMain(() => ((CallV1ViewModel)Top(app)).ClosePhoneSessionCommand.Execute(null));
                    // The rating page arrives modally, wrapped in a NavigationPage on the detail's
                    // modal stack.
                    Until(() => ((MasterDetailPage)app.MainPage).Detail.Navigation.ModalStack.LastOrDefault() is NavigationPage rating
                        && rating.CurrentPage is RatingBarPage);
                    lock (store.Gate)
                    {
                        var session = Session(store);
                        Assert.True(session.Ended && store.PhoneCalls[session.Id].EndedOn.HasValue);
                        // The session's free allowance is untouched and no ledger entry mentions
                        // it.
                        Assert.Equal(Store.FirstPhoneFreeSeconds, session.FreeSeconds);
                        Assert.DoesNotContain(store.Ledger, e => e.RefId == Session(store).Id.ToString());
                    }
                }
                finally
                {
                    BraroVan.App.CallToExpertInOneStep = false;
                }
            }
        }

        [Fact]
        public async Task EndingACallTheExpertHasNotAnsweredClosesTheCallScreenWithoutRatingOrBill()
        {
            await using var client = await Phone.StartAsync();
            // Nothing answers the push to 2001, and after tap 1 the last show is back on the
            // expert list.
            var output = client.Run("tap 7", "type 1 ben.carter@example.com", "type 2 Ben12345", "tap 4", "wait 3", "tap 12", "wait 2",
                "tap 5", "tap 7", "wait 2", "tap 2", client.When(s => s.PushesSent.Any(p => p.Key == 2001), "wait 2"), "show", "tap 1", "wait 3", "show", "quit");

            Assert.Contains("Connecting with Expert...", output.Substring(output.LastIndexOf("> wait 2")));
            var last = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("ExpertListAPage", last);
            Assert.DoesNotContain("RatingBarPage", output);
            Assert.DoesNotContain("ClientBillingPage", output);
            var store = client.Server.Services.GetRequiredService<Store>();
            lock (store.Gate)
            {
                var session = Session(store);
                // The session ends unhired, with the client out of session, no call record and no
                // ledger entries.
                Assert.True(session.Ended && !session.Hired && !session.Request.InitiatorInSessionStatus);
                Assert.Empty(store.PhoneCalls);
                Assert.DoesNotContain(store.Ledger, e => e.RefId == Session(store).Id.ToString());
            }
        }

        /// <summary>
        /// The binding context of the top page on the detail stack, or null when that stack is
        /// empty; throws if MainPage isn't a MasterDetailPage.
        /// </summary>
        static object Top(Application app) =>
            ((MasterDetailPage)app.MainPage).Detail.Navigation.NavigationStack.LastOrDefault()?.BindingContext;
    }
}
