/*
 * Shortens the server's web-API token lifetime through an environment variable. It lets a
 * signed-in app run past that lifetime and checks that a new grant replaced the first one.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BraroVan.Tests.Account
{
    public class WebApiTokenTests
    {
        [Fact]
        public async Task TheAppRefreshesItsWebApiTokenBeforeItExpires()
        {
            // A 4-second lifetime inside the 7-second wait gives the app room to refresh at least
            // once before the run quits.
            Environment.SetEnvironmentVariable(Store.TokenSecondsVariable, "4");
            try
            {
                await using var phone = await Phone.StartAsync();
                phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 7", "quit");

                var grants = phone.Server.Services.GetRequiredService<Store>().WebApiTokens.Where(g => g.UserId == 1001).ToList();
                // The asserts treat the grants as oldest first: the first one is revoked and the
                // last one still live.
                Assert.True(grants.Count >= 2, grants.Count + " grant(s)");
                Assert.True(grants[0].Revoked);
                Assert.False(grants.Last().Revoked);
            }
            finally
            {
                // Cleared in finally so a failing assert does not leave the short lifetime set for
                // the tests that follow in this process.
                Environment.SetEnvironmentVariable(Store.TokenSecondsVariable, null);
            }
        }
    }
}
