using System.Linq;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Commerce
{
    public class PayPalTests
    {
        [Fact]
        public async Task ThePayPalPageInTheWebViewLeavesTheOrderPendingAndOpensTheOrderStatusWhenItPays()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            var unpaid = phone.Run(Shop.SignIn("asha.rao@example.com", "Asha1234").Then(
                "menu", "tap 4", "wait 1", "tap 5", "wait 2", "tap 1", "wait 3", "show", "back", "tap 2", "wait 1", "show", "quit"));
            var web = unpaid.Substring(unpaid.IndexOf("WebBrowserPage"));
            Assert.Contains("PayPal: no payment was made for order", web);
            Assert.DoesNotContain("(loading...)", web.Substring(0, web.IndexOf("> show")));
            Assert.Contains("PayModeV1Page", Shop.LastScreen(unpaid));
            Assert.Equal(PaymentStatus.PendingFailed, store.Orders.Single().Order.PaymentStatus);
            Assert.Equal(750m, store.Find(1001).BalanceINR);

            store.GatewayPays = true;
            var paid = phone.Run("wait 2", "menu", "tap 4", "wait 1", "tap 5", "wait 2", "tap 1", "wait 3", "show", "quit");
            Assert.Contains("OrderDetailsSuccessfulPage", Shop.LastScreen(paid));
            Assert.Equal(1250m, store.Find(1001).BalanceINR);
        }
    }
}
