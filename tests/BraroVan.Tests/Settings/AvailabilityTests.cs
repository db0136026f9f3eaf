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
        public async Task TheSettingsHubShowsTheChatServiceAndAnExpertOffForChatTurnsItOn()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Server.Services.GetRequiredService<Store>();
            lock (store.Gate)
            {
                store.SeedExpertOf(2001).AvailableForChat = false;
                store.SettingsOf(2001).NextAvailableForChatOn = new DateTime(2031, 5, 4, 18, 30, 0);
            }
            var output = phone.Run("tap 7", "type 1 meera.joshi@example.com", "type 2 Meera2024", "tap 4", "wait 2",
                "menu", "tap 7", "tap 2", "wait 1", "show", "back", "tap 4", "wait 1", "show", "tap 2", "wait 1", "show", "quit");
            var hub = output.Substring(output.IndexOf("SettingsPage"));
            Assert.Contains("Edit Session Rates", hub);
            Assert.DoesNotContain("Availability Status Old", hub);
            Assert.Contains("Chat Service :", output.Substring(output.IndexOf("ChatSettingsPage")));
            var off = output.Substring(output.IndexOf("AvailabilityStatusNPage"));
            Assert.Contains("switch: off", off.Substring(0, off.IndexOf("CALL")));
            Assert.Contains("2031", off);
            var on = output.Substring(output.LastIndexOf("> show"));
            Assert.Contains("switch: on", on.Substring(0, on.IndexOf("CALL")));
            Assert.True(store.SeedExpertOf(2001).AvailableForChat);
            Assert.Null(store.SettingsOf(2001).NextAvailableForChatOn);
        }
    }
}
