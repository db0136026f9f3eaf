using System.Linq;
using System.Threading.Tasks;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BraroVan.Tests.Account
{
    public class BackgroundWorkTests
    {
        [Fact]
        public async Task TheStartRegistersTheDeviceAndItsPushTokenAndSignInMapsTheMemberOnline()
        {
            await using var phone = await Phone.StartAsync();
            phone.Run("wait 3", "tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 3", "quit");

            var store = phone.Server.Services.GetRequiredService<Store>();
            // Assert.Single fails if the start registered the device more than once, or not at
            // all.
            var messenger = Assert.Single(store.Messengers.Values);
            Assert.False(string.IsNullOrEmpty(messenger.PushToken));
            Assert.Equal(1001, messenger.UserId);
            Assert.True(messenger.Online);
        }
    }
}
