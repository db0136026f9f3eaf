/*
 * Signs the seeded member in and runs one scripted pass through the profile editor. The name
 * change is saved directly. The phone change is confirmed only after the OTP that the server
 * records for the new number is typed back. The Store's saved profile is then checked.
 */
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BraroVan.Tests.Account
{
    public class EditProfileTests
    {
        [Fact]
        public async Task AChangedNameIsSavedAndAChangedPhoneAfterItsOtp()
        {
            await using var phone = await Phone.StartAsync();
            // The Func step reads the OTP through phone.SentTo at the point it is called, not when
            // the array is built. It yields null while nothing has been sent to that number.
            var output = phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2",
                "menu", "tap 1", "wait 1", "tap 1", "type 1 Ashaa", "tap 11", "wait 2", "show",
                "tap 1", "type 5 9800000077", "tap 11", "wait 2",
                (System.Func<string>)(() => phone.SentTo("+91 9800000077") is string c ? "type 1 " + c : null), "tap 2", "wait 2", "show", "quit");
            Assert.Contains("VerifyMobilePage", output);
            var profile = phone.Server.Services.GetRequiredService<Store>().Find(1001).Profile;
            Assert.Equal("Ashaa", profile.FirstName);
            // Single() also proves that the new number replaced the old one rather than being
            // added beside it. The number is stored without its "+91" prefix.
            Assert.Equal("9800000077", profile.Phones.Single().PhoneNoWoC);
            Assert.True(profile.Phones.Single().IsVerified);
        }
    }
}
