/*
 * Seeds expert 2001 with a verified +49 number and an unverified +91 number while PhoneServiceOn
 * is set, then signs in on a phone and opens the numbers page. The test expects the page to show
 * the service as not activated and to turn the stored setting off.
 */
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BraroVan.Tests.PhoneNumbers
{
    public class PhoneServiceRulesTests
    {
        [Fact]
        public async Task OnlyAVerifiedNumberInACountryThatMayBeCalledActivatesThePhoneService()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Server.Services.GetRequiredService<Store>();
            // The tests take store.Gate around every Store access, and the seeding is held under
            // it as one step.
            lock (store.Gate)
            {
                var meera = store.Find(2001);
                store.CallPhonesOf(meera).Clear();
                var german = new PhoneOb { PhoneNoWoC = "15112345678", IsVerified = true };
                german.Country.Code = "+49";
                german.Country.ISO = "DE";
                // The flag is also set on what AddCallPhone returns, whichever object the store
                // keeps.
                store.AddCallPhone(meera, german).IsVerified = true;
                var indian = new PhoneOb { PhoneNoWoC = "9800000199" };
                indian.Country.Code = "+91";
                indian.Country.ISO = "IN";
                store.AddCallPhone(meera, indian);
                store.SettingsOf(2001).PhoneServiceOn = true;
            }
            var output = phone.Run("tap 7", "type 1 meera.joshi@example.com", "type 2 Meera2024", "tap 4", "wait 2",
                "menu", "tap 7", "tap 3", "wait 1", "show", "quit");
            var page = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("Not Activated", page);
            Assert.Contains("+4915112345678", page);
            Assert.Contains("Verify", page);
            Assert.False(store.SettingsOf(2001).PhoneServiceOn);
        }
    }
}
