/*
 * Pin the expert display rules in ExpertFunctions and the SessionCommMode enum, with no phone or
 * server. Status calls the online check with a fixed clock, so that only the time since the expert
 * was last seen online, the session flag, the phone service state and push reachability vary. The
 * rate tests fix how INR and USD prices convert through the exchange rate and the dollar load.
 */
using System;
using BraroVan.Helpers;
using BraroVan.Models;
using Xunit;

namespace BraroVan.Tests.Experts
{
    /// <summary>The rules the expert lists show by: who can take a session now, rates in both currencies, and
    /// which comm mode each of the app's names for a mode stands for.</summary>
    public class ExpertDisplayRulesTests
    {
        /// <summary>
        /// A fixed "now" is passed as the server's clock, so no result depends on when the tests
        /// run.
        /// </summary>
        static readonly DateTime Now = new DateTime(2026, 12, 18, 12, 0, 0);

        /// <summary>
        /// The last-online time is Now minus the given minutes, so a negative value puts it in the
        /// future. Only the chat and phone button flags are returned; the remaining arguments stay
        /// fixed.
        /// </summary>
        static (bool showChatButton, bool showPhoneButton) Status(double minutesSinceOnline, bool inSession = false,
            PhoneServiceStatus phone = PhoneServiceStatus.OnlineAndAvailableForService, bool byPush = false)
        {
            var status = new ExpertFunctions().ReturnExpertOnlineStatusWithNewCallProcess(true, Now.AddMinutes(-minutesSinceOnline), inSession, null,
                true, true, true, true, Now, phone, byPush, Now.AddMinutes(5));
            return (status.showChatButton, status.showPhoneButton);
        }

        [Theory]
        [InlineData(25, true)]
        [InlineData(60, true)]
        [InlineData(61, false)]
        [InlineData(-3, false)]
        public void AnExpertIsOnlineUpToAnHourAfterTheMessengerSaidSoByTheServersClock(double minutes, bool online)
        {
            // Cases: 25 and 60 minutes are online, 61 is past the hour, and -3 (three minutes
            // ahead of the server's clock) is not online.
            var status = Status(minutes);
            Assert.Equal(online, status.showChatButton);
            Assert.Equal(online, status.showPhoneButton);
        }

        [Fact]
        public void APushReachableExpertCountsOnlineButNotWhileInASessionAndPhoneNeedsTheService()
        {
            // At 90 minutes the hour has passed, yet push reachability still shows chat.
            Assert.True(Status(90, byPush: true).showChatButton);
            Assert.False(Status(5, inSession: true).showChatButton);
            // Phone service off hides only the phone button; chat is still shown.
            var phoneOff = Status(5, phone: PhoneServiceStatus.TemporarilyUnAvailable);
            Assert.True(phoneOff.showChatButton);
            Assert.False(phoneOff.showPhoneButton);
        }

        [Fact]
        public void RatesConvertAtTheExchangeRateLessTheDollarLoad()
        {
            var f = new ExpertFunctions();
            // A USD rate in INR is rate × (exchange rate − load): 10 × (80 − 5) = 750. An INR rate
            // comes back unchanged, so 25 stays 25.
            Assert.Equal(750m, f.ReturnExpertDisplayPriceINR(10m, 80m, 5m, "USD"));
            Assert.Equal(25m, f.ReturnExpertDisplayPriceINR(25m, 80m, 5m, "INR"));
            // INR to USD divides by (rate − load): 750 / 75 = 10, and 25 / 83.25 = 0.3003… rounds
            // to 0.30.
            Assert.Equal(10m, f.ReturnExpertDisplayPriceUSD(750m, 80m, 5m, "INR"));
            Assert.Equal(0.30m, f.ReturnExpertDisplayPriceUSD(25m, 83.25m, 0m, "INR"));
            // When the load equals the rate, the load is not subtracted: 1000 / 80 = 12.5. A zero
            // rate gives 0 rather than a division.
            Assert.Equal(12.5m, f.ReturnExpertDisplayPriceUSD(1000m, 80m, 80m, "INR"));
            Assert.Equal(0m, f.ReturnExpertDisplayPriceUSD(1000m, 0m, 0m, "INR"));
        }

        [Fact]
        public void EveryNameOfACommModeMeansThatMode()
        {
            // The home tiles send Chat/AudioVideo/Email as "1"/"2"/"3" and map them back; the list reads Messaging
            // and Phone; the bottom bar opens Call; bills read P2P as a phone session.
            Assert.Equal(new[] { 1, 2, 3 }, new[] { (int)SessionCommMode.Chat, (int)SessionCommMode.AudioVideo, (int)SessionCommMode.Email });
            // Each of these names is the same enum value as Chat, so either name matches a Chat
            // check.
            Assert.All(new[] { SessionCommMode.Messaging, SessionCommMode.ChatForTextCommunication }, m => Assert.Equal(SessionCommMode.Chat, m));
            Assert.All(new[] { SessionCommMode.Call, SessionCommMode.VoiceCall, SessionCommMode.AudioCall, SessionCommMode.Voice,
                SessionCommMode.OnlineCall, SessionCommMode.PhoneForVoiceCommunication, SessionCommMode.P2P }, m => Assert.Equal(SessionCommMode.Phone, m));
            Assert.All(new[] { SessionCommMode.EMail, SessionCommMode.ByEmail, SessionCommMode.EmailReadingMedium }, m => Assert.Equal(SessionCommMode.Email, m));
        }
    }
}
