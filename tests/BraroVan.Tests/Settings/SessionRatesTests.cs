/*
 * Checks the expert's rate limits in two ways. A full device run enters rates that are too low,
 * reads the refusals, and then saves valid ones. The other tests call the view model directly and
 * check its per-field error texts at each boundary.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Server;
using BraroVan.Tests.Support;
using BraroVan.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BraroVan.Tests.Settings
{
    public class SessionRatesTests
    {
        [Fact]
        public async Task AnExpertSavesHisRatesAfterThePageRefusesTooLowOnes()
        {
            await using var phone = await Phone.StartAsync();
            // Per-session values are entered first (30 and 30, then 120 for the charge), and the
            // per-minute rate is entered next (10, then 40).
            var output = phone.Run("tap 7", "type 1 meera.joshi@example.com", "type 2 Meera2024", "tap 4", "wait 2",
                "menu", "tap 7", "tap 1", "wait 1", "tap 1", "type 1 30", "type 2 30", "tap 3", "show",
                "type 1 120", "tap 3", "wait 1", "tap 2", "type 2 10", "tap 3", "show", "type 2 40", "tap 3", "wait 1", "show", "quit");
            Assert.Contains("SessionRatesPage", output);
            // Each refusal's text appears once the too-low value has been submitted.
            Assert.Contains("Minimum Rs 50.", output);
            Assert.Contains("Minimum Rs 20", output);
            // Only the final screen must show the saved values.
            var last = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("120", last);
            Assert.Contains("40", last);
            var store = phone.Server.Services.GetRequiredService<Store>();
            Assert.Equal(120m, store.SettingsOf(2001).CCPC);
            // The 30 minutes typed are stored as 1800, which is 30 × 60.
            Assert.Equal(1800, store.SettingsOf(2001).CCT);
            Assert.Equal(40m, store.SeedExpertOf(2001).ChatPerMinuteINR);
            // A single per-minute value sets both the chat and the phone rate.
            Assert.Equal(40m, store.SeedExpertOf(2001).PhonePerMinuteINR);
        }

        /// <summary>
        /// Bounds: the charge is refused at 49.99 and accepted at 50; the duration is accepted from
        /// 10 through 120 and refused at 9 and 121. An empty string means no error.
        /// </summary>
        [Theory]
        [InlineData("49.99", "30", "Minimum Rs 50.", "")]
        [InlineData("50", "9", "", "Minimum 10 minutes.")]
        [InlineData("50", "10", "", "")]
        [InlineData("50", "120", "", "")]
        [InlineData("500", "121", "", "Maximum 120 minutes.")]
        public void APerSessionRateNeedsRs50AndTenToOneHundredTwentyMinutes(string charge, string minutes, string chargeError, string durationError)
        {
            var rates = RatesPage();
            rates.CCPCNew = charge;
            rates.CCTNew = minutes;
            // The command parameter picks which rate group is validated.
            rates.InitiateSaveCommand.Execute("CCPC");
            Assert.Equal(chargeError, rates.CCPCErrorShort);
            // The duration error can be null when there is no error, so it is compared as empty.
            Assert.Equal(durationError, rates.CCTMinErrorShort ?? "");
        }

        [Theory]
        [InlineData("19.5", "Minimum Rs 20")]
        [InlineData("20", "")]
        public void APerMinuteRateNeedsRs20(string charge, string error)
        {
            var rates = RatesPage();
            rates.CCPMNew = charge;
            rates.InitiateSaveCommand.Execute("CCPM");
            Assert.Equal(error, rates.CCPMErrorShort);
        }

        /// <summary>The rates page of a signed-in expert once its first read (which fails: nothing listens) is over.</summary>
        static SessionRatesViewModel RatesPage()
        {
            // The member is static and shared by every test, so each call sets it again before
            // building the view model.
            BraroVan.App.member = new Member { Id = "2001", UserType = "2" };
            var rates = new SessionRatesViewModel();
            var watch = Stopwatch.StartNew();
            // Waits at most 10 s, checking every 20 ms; after that it returns the view model even
            // if it is still busy.
            while (rates.IsBusy && watch.Elapsed < TimeSpan.FromSeconds(10))
                Thread.Sleep(20);
            return rates;
        }
    }
}
