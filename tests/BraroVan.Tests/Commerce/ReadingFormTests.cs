using System.Linq;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Commerce
{
    public class ReadingFormTests
    {
        [Fact]
        public async Task AnEmailReadingFormIsPaidFromTheWalletAndListedInMyOrders()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            var output = phone.Run(Shop.SignIn("asha.rao@example.com", "Asha1234").Then(Shop.EmailReadingForm).Then(
                "tap 1", "wait 3", "show", "menu", "tap 2", "wait 3", "show", "quit"));
            Assert.Contains("TransDetailsPage", output);
            Assert.Contains("Pay from wallet", output);
            Assert.Contains("ClientBillingPage", output);
            var record = store.Orders.Single(o => !store.Seed.OrderHistory.Contains(o));
            Assert.Equal(PaymentStatus.PaymentAccepted, record.Order.PaymentStatus);
            Assert.True(record.Order.ClientAccountUpdated);
            Assert.Equal("Pune", record.Details.Single().PlaceOfBirth);
            Assert.Equal(500m, store.Find(1001).BalanceINR);
            Assert.Equal(250m, store.Ledger.Single(e => e.RefId == record.Order.Id).DebitINR);
            Assert.Contains(record.Order.OrderIdLong, Shop.LastScreen(output));
        }

        [Theory]
        [InlineData(0, "Amount to pay Rs 250")]
        [InlineData(100, "Rs 150")]
        public async Task TooLittleBalanceIsNotOfferedTheWalletButThePayMode(int balance, string toPay)
        {
            await using var phone = await Phone.StartAsync();
            phone.Store().Find(1003).BalanceINR = balance;
            var output = phone.Run(Shop.SignIn("chitra.nair@example.com", "Chitra99").Then(Shop.EmailReadingForm).Then("tap 1", "wait 2", "show", "quit"));
            var checkout = output.Substring(output.IndexOf("=== Transaction Details"));
            Assert.DoesNotContain("Pay from wallet", checkout);
            Assert.Contains(toPay, checkout);
            Assert.Contains("PayModeV1Page", Shop.LastScreen(output));
        }

        [Fact]
        public async Task TheCartTakesTodaysPricesDropsARemovedLineAndPaysTheRestFromTheWallet()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            var report = store.AddCartLine(new obShoppingCart { UserId = "1001", ItemId = "30001", ItemIdType = ShoppingCartItemIdType.ServiceId });
            store.AddCartLine(new obShoppingCart { UserId = "1001", ItemId = "40002", ItemIdType = ShoppingCartItemIdType.ServiceId });
            report.Item.OfferPriceINR = 1;
            var output = phone.Run(Shop.SignIn("asha.rao@example.com", "Asha1234").Then(
                "tap 2", "wait 3", "show", "tap 7", "wait 2", "tap 1", "wait 3", "show", "tap 4", "wait 3", "quit"));
            var cart = output.Substring(output.IndexOf("> show"));
            Assert.Contains("(2 items):", cart);
            Assert.Contains("Rs 1250", cart);
            var checkout = Shop.LastScreen(output);
            Assert.Contains("Items in your cart: 1", checkout);
            Assert.Contains("Total Rs 499", checkout);
            Assert.True(store.Cart[1].Removed);
            Assert.Equal(499m, store.Orders.Single(o => !store.Seed.OrderHistory.Contains(o)).Order.OrderValueINR);
            Assert.Equal(251m, store.Find(1001).BalanceINR);

            var readings = phone.Run("wait 2", "tap 34", "wait 3", "show", "quit");
            Assert.Contains("Love life report", Shop.LastScreen(readings));
        }
    }
}
