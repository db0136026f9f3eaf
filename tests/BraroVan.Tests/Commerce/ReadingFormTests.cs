/*
 * Tests ordering readings and pujas. The Store is changed directly (balances, cart lines and their
 * details), and then the phone is driven through the forms, the cart, checkout, and the My Orders
 * and My Readings screens. Each test checks both the screens and the Store's orders, ledger and
 * balances. Shop builds the step lists and cuts out screens, and store.NewOrder() reads back the
 * order the run created.
 */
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
            // Shop and Store() are test helpers. Store() gives the server's Store, so it can be
            // changed before the run and read after it.
            var store = phone.Store();
            var output = phone.Run(Shop.SignIn("asha.rao@example.com", "Asha1234").Then(Shop.EmailReadingForm).Then(
                "tap 1", "wait 3", "show", "menu", "tap 2", "wait 3", "show", "quit"));
            Assert.Contains("TransDetailsPage", output);
            Assert.Contains("Pay from wallet", output);
            Assert.Contains("ClientBillingPage", output);
            // The order this run created, with its order, details and ledger reference.
            var record = store.NewOrder();
            Assert.Equal(PaymentStatus.PaymentAccepted, record.Order.PaymentStatus);
            Assert.True(record.Order.ClientAccountUpdated);
            Assert.Equal("Pune", record.Details.Single().PlaceOfBirth);
            // Wallet payment: 750 − 250 = 500, and the ledger below holds the matching 250 debit
            // for this order.
            Assert.Equal(500m, store.Find(1001).BalanceINR);
            Assert.Equal(250m, store.Ledger.Single(e => e.RefId == record.Order.Id).DebitINR);
            // The final screen is the billing page and lists the new order's long id.
            Assert.Contains(record.Order.OrderIdLong, Shop.LastScreen(output));
        }

        [Theory]
        [InlineData(0, "Amount to pay Rs 250")]
        [InlineData(100, "Rs 150")]
        public async Task TooLittleBalanceIsNotOfferedTheWalletButThePayMode(int balance, string toPay)
        {
            await using var phone = await Phone.StartAsync();
            // The balance is set before the run, so the checkout sees it.
            phone.Store().Find(1003).BalanceINR = balance;
            var output = phone.Run(Shop.SignIn("chitra.nair@example.com", "Chitra99").Then(Shop.EmailReadingForm).Then("tap 1", "wait 2", "show", "quit"));
            var checkout = output.Substring(output.IndexOf("=== Transaction Details"));
            Assert.DoesNotContain("Pay from wallet", checkout);
            // The amount left to pay is the price less the balance: 250 − 0 = 250 and 250 − 100 =
            // 150. Neither balance covers the Rs 250 price.
            Assert.Contains(toPay, checkout);
            Assert.Contains("PayModeV1Page", Shop.LastScreen(output));
        }

        [Fact]
        public async Task AnOrderTheGatewayLeftUnpaidIsPaidFromTheWalletOnceItCovers()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            // With no balance, the checkout cannot use the wallet, so the gateway path is taken.
            store.Find(1003).BalanceINR = 0;
            phone.Run(Shop.SignIn("chitra.nair@example.com", "Chitra99").Then(Shop.EmailReadingForm).Then("tap 1", "wait 2", "tap 2", "wait 3", "quit"));
            var order = store.NewOrder().Order;
            // The order exists but stays unpaid after the gateway step.
            Assert.Equal(PaymentStatus.PendingFailed, order.PaymentStatus);

            // 300 now covers the Rs 250 order, so reopening it from My Orders offers to allocate
            // funds.
            store.Find(1003).BalanceINR = 300;
            var output = phone.Run("wait 2", "menu", "tap 2", "wait 3", "tap 2", "wait 3", "show", "tap 1", "wait 3", "show", "quit");
            Assert.Contains("Allocate Funds", output.Substring(output.IndexOf("=== Payment Unsuccessful")));
            Assert.Contains("OrderDetailsSuccessfulPage", Shop.LastScreen(output));
            Assert.Equal(PaymentStatus.PaymentAccepted, order.PaymentStatus);
            Assert.True(order.ClientAccountUpdated);
            // The order is paid once from the wallet: 300 − 250 = 50.
            Assert.Equal(50m, store.Find(1003).BalanceINR);
        }

        [Fact]
        public async Task TheCartTakesTodaysPricesDropsARemovedLineAndPaysTheRestFromTheWallet()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            // Two cart lines, 30001 and 40002, put straight into Asha's cart.
            var report = store.AddCartLine(new obShoppingCart { UserId = "1001", ItemId = "30001", ItemIdType = ShoppingCartItemIdType.ServiceId });
            store.AddCartLine(new obShoppingCart { UserId = "1001", ItemId = "40002", ItemIdType = ShoppingCartItemIdType.ServiceId });
            // The price held on the first line is changed to 1, yet the checkout below totals 499.
            // This shows the charge is not taken from that value.
            report.Item.OfferPriceINR = 1;
            var output = phone.Run(Shop.SignIn("asha.rao@example.com", "Asha1234").Then(
                "tap 2", "wait 3", "show", "tap 7", "wait 2", "tap 1", "wait 3", "show", "tap 4", "wait 3", "quit"));
            var cart = output.Substring(output.IndexOf("> show"));
            // Both lines are in the cart before checkout, together Rs 1250.
            Assert.Contains("(2 items):", cart);
            Assert.Contains("Rs 1250", cart);
            var checkout = Shop.LastScreen(output);
            Assert.Contains("Items in your cart: 1", checkout);
            Assert.Contains("Total Rs 499", checkout);
            Assert.True(store.Cart[1].Removed);
            Assert.Equal(499m, store.NewOrder().Order.OrderValueINR);
            // 750 − 499 = 251, paid from the wallet.
            Assert.Equal(251m, store.Find(1001).BalanceINR);

            // A further Run on the same phone, which opens My Readings and finds the bought
            // report.
            var readings = phone.Run("wait 2", "tap 38", "wait 3", "show", "quit");
            Assert.Contains("Love life report", Shop.LastScreen(readings));
        }

        [Fact]
        public async Task APendingAllocatedExpertReadingOpensFromMyReadingsItsDetailsAreEditedAndItIsOrdered()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            // An expert line of Email Reading type for Chitra (1003) that has not been ordered
            // yet. Its details are set next through Shop.Details.
            var line = store.AddCartLine(new obShoppingCart { UserId = "1003", ItemId = "2001", ItemIdType = ShoppingCartItemIdType.Expert, ItemName = "Email Reading", RefIdType = ShoppingCartRefIdType.PostRequest, InfoTypeId = 1 });
            // The seeded details give Pune as the place of birth, which the pending page must show
            // before the edit.
            store.SetDetails(line, Shop.Details("Chitra", "Nair"));
            var output = phone.Run(Shop.SignIn("chitra.nair@example.com", "Chitra99").Then(
                "wait 2", "tap 38", "wait 3", "tap 2", "wait 3", "tap 3", "wait 4", "show", "tap 2", "wait 2", "tap 5", "wait 1", "type 15 Nashik", "tap 19", "wait 3", "show", "tap 4", "wait 3", "show", "quit"));
            // The text from the pending reading's page on. The edited page is then searched only
            // within it.
            var pending = output.Substring(output.IndexOf("=== Reading Details === CartOrderItemNPage"));
            Assert.Contains("Place of birth: Pune", pending);
            // The expert's item page, after field 15 was changed to Nashik and saved.
            var edited = pending.Substring(pending.IndexOf("=== Astro Meera === CartOrderItemPage"));
            Assert.Contains("Place of birth: Nashik", edited);
            Assert.Contains("[2] Call", edited);
            // The edit is saved to the Store's line, not only to the page.
            Assert.Equal("Nashik", line.Details.PlaceOfBirth);
            Assert.Contains("Amount to pay Rs 250", Shop.LastScreen(output));
        }

        [Fact]
        public async Task MyReadingsRowsOfAServiceAndAPujaOpenTheirPagesAndAPendingPujaItsForm()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            // Ben's puja line in the cart, with details, still pending.
            var puja = store.AddCartLine(new obShoppingCart { UserId = "1002", ItemId = "40002", ItemIdType = ShoppingCartItemIdType.ServiceId });
            store.SetDetails(puja, Shop.Details("Ben", "Carter"));
            var output = phone.Run(Shop.SignIn("ben.carter@example.com", "Ben12345").Then(
                "tap 38", "wait 3", "tap 4", "wait 3", "show", "back", "wait 1", "tap 2", "wait 3", "tap 3", "wait 3", "show", "tap 2", "wait 3", "back", "show", "quit"));
            // shows[1] is the ordered reading, shows[2] the pending puja, and shows[3] the screen
            // shown after "back" on the puja's form.
            var shows = output.Split("> show");
            Assert.Contains("=== Reading Details === CartOrderItemNPage", shows[1]);
            Assert.Contains("This item has been ordered.", shows[1]);
            Assert.Contains("Will I meet the right partner this year", shows[1]);
            Assert.Contains("=== Puja Details === CartOrderItemNPage", shows[2]);
            Assert.Contains("<Edit details>", shows[2]);
            // Leaving the unfinished form asks for confirmation before closing.
            Assert.Contains("MessageFormComboPage", shows[3]);
            Assert.Contains("Your order is not completed. Are you sure you want to close?", shows[3]);
        }

        [Fact]
        public async Task ReadingDetailsAreEditedInTheCartAndThePaidOrderShowsItsItemStatus()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            // Asha's cart line for 30001 with seeded details, edited in the cart before it is
            // paid.
            var line = store.AddCartLine(new obShoppingCart { UserId = "1001", ItemId = "30001", ItemIdType = ShoppingCartItemIdType.ServiceId });
            store.SetDetails(line, Shop.Details("Asha", "Rao"));
            var output = phone.Run(Shop.SignIn("asha.rao@example.com", "Asha1234").Then(
                "tap 2", "wait 3", "tap 3", "wait 2", "tap 1", "wait 2", "tap 5", "wait 1", "type 15 Nashik", "tap 19", "wait 3", "show",
                "tap 2", "wait 2", "tap 1", "wait 2", "tap 4", "wait 3", "menu", "tap 2", "wait 3", "tap 2", "wait 3", "tap 1", "wait 2", "show",
                "back", "wait 1", "tap 2", "wait 2", "show", "quit"));
            // The screen between the save step and the next tap must already show Nashik.
            var saved = output.Substring(output.IndexOf("> tap 19"));
            Assert.Contains("Nashik", saved.Substring(0, saved.IndexOf("> tap 2")));
            Assert.Equal("Nashik", line.Details.PlaceOfBirth);
            // The order item status page opened from My Orders after payment.
            var status = output.Substring(output.IndexOf("=== Order Item Status === OrderItemStatusPage"));
            Assert.Contains("Love life report", status);
            Assert.Contains("Status: Pending", status);
            var paid = Shop.LastScreen(output);
            Assert.Contains("OrderReadingDetailsPage", paid);
            Assert.Contains("Nashik", paid);
            // A paid reading shows its details without the edit action.
            Assert.DoesNotContain("Edit Details", paid);
            Assert.Equal(PaymentStatus.PaymentAccepted, store.NewOrder().Order.PaymentStatus);
        }
    }
}
