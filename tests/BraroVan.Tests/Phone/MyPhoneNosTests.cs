/*
 * Scripts one phone in which expert 2001 signs in, opens the phone-number page, adds a number and
 * verifies it with the code returned by SentTo, then removes both numbers. The output after each
 * show is checked, along with the store's call phones and PhoneServiceOn.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BraroVan.Tests.PhoneNumbers
{
    public class MyPhoneNosTests
    {
        [Fact]
        public async Task AnExpertAddsAVerifiedNumberAndRemovesThemAllWhichEndsThePhoneService()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Server.Services.GetRequiredService<Store>();
            // A delegate, so the code is looked up when Run reaches it rather than when this array
            // is built; it yields null if nothing was sent.
            var output = phone.Run("tap 7", "type 1 meera.joshi@example.com", "type 2 Meera2024", "tap 4", "wait 2",
                "menu", "tap 7", "tap 3", "wait 1", "show", "tap 3", "type 3 9876500077", "tap 4", "wait 2",
                (Func<string>)(() => phone.SentTo("+91 9876500077") is string c ? "type 1 " + c : null), "tap 2", "wait 2", "show",
                "tap 2", "tap 2", "wait 1", "show", "tap 2", "tap 2", "wait 1", "show", "quit");
            var first = output.Substring(output.IndexOf("MyPhoneNosPage"));
            Assert.Contains("Activated", first.Substring(0, first.IndexOf("+919800000101")));
            Assert.Contains("VerifyMobilePage", output);
            // shows[n] is the output after the nth show: 2 lists both numbers, and 3 and 4 follow
            // each removal.
            var shows = output.Split("> show");
            Assert.Contains("+919876500077", shows[2]);
            Assert.Contains("+919800000101", shows[2]);
            Assert.DoesNotContain("+919800000101", shows[3]);
            Assert.Contains("Not Activated", shows[4]);
            Assert.DoesNotContain("+919876500077", shows[4]);
            Assert.Empty(store.Find(2001).CallPhones);
            Assert.False(store.SettingsOf(2001).PhoneServiceOn);
        }
    }
}
