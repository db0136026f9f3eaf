/*
 * Signs an expert in on a separate device process, takes chat offline until a time tomorrow, and
 * then turns it back on. The test checks both the printed screens and the server's stored
 * settings.
 */
using System;
using System.Threading.Tasks;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BraroVan.Tests.Settings
{
    public class AvailabilityTests
    {
        [Fact]
        public async Task AnExpertGoesOffForChatUntilANextTimeOnlineAndComesBackFromTheSettingsHub()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Server.Services.GetRequiredService<Store>();
            var tomorrow = DateTime.Today.AddDays(1);
            var output = phone.Run("tap 7", "type 1 meera.joshi@example.com", "type 2 Meera2024", "tap 4", "wait 2",
                "menu", "tap 7", "tap 2", "wait 1", "show", "back", "tap 4", "wait 1",
                "tap 2", "type 1 " + tomorrow.ToString("yyyy-MM-dd"), "tap 3", "type 1 18:30", "tap 3", "wait 1", "show", "tap 2", "wait 1", "show", "quit");
            // Substring throws if "SettingsPage" never printed, so that also fails the test.
            var hub = output.Substring(output.IndexOf("SettingsPage"));
            Assert.Contains("Edit Session Rates", hub);
            Assert.DoesNotContain("Availability Status Old", hub);
            Assert.Contains("Chat Service :", output.Substring(output.IndexOf("ChatSettingsPage")));
            // The text before the first "> show" is element 0, so elements 2 and 3 are the screens
            // printed after the offline time is set and after switching back on.
            var shows = output.Split("> show");
            // Only the text before the first "CALL" in that screen is checked.
            var off = shows[2].Substring(0, shows[2].IndexOf("CALL"));
            Assert.Contains("switch: off", off);
            // The typed "18:30" comes back in 12-hour form, and the yyyy-MM-dd date comes back as
            // dd MMM yyyy.
            Assert.Contains("06:30 PM", off);
            Assert.Contains(tomorrow.ToString("dd MMM yyyy"), off);
            Assert.Contains("switch: on", shows[3].Substring(0, shows[3].IndexOf("CALL")));
            // Read under the store's lock, which is shared with the server's handlers.
            lock (store.Gate)
            {
                Assert.True(store.SeedExpertOf(2001).AvailableForChat);
                // Going back on clears the stored next-online time.
                Assert.Null(store.SettingsOf(2001).NextAvailableForChatOn);
            }
        }
    }
}
