/*
 * Sign in as one client, order wallet funds, and check the order the store records, its payment
 * status, the wallet balance and the screens shown. Each test starts its own phone and server, so
 * the store's state is fresh. The first two tests run a second session on the same phone after
 * setting GatewayPays, so the pending order can be paid. The last test checks the view model's
 * amount rule directly, with no phone.
 */
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Commerce
{
    public class WalletTests
    {
        [Fact]
        public async Task AddingFundsEndsPendingWhenTheGatewayTakesNothingAndCreditsTheWalletWhenItPays()
        {
            // Disposing the phone at the end of the test stops its server, so orders made here
            // cannot leak into another test.
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            // The first show prints the payment mode page; the second, after returning to the
            // orders list, is the screen LastScreen reads.
            var unpaid = phone.Run(Shop.SignIn("asha.rao@example.com", "Asha1234").Then(
                "menu", "tap 4", "wait 1", "tap 5", "wait 2", "show", "tap 3", "wait 3", "menu", "tap 2", "wait 2", "show", "quit"));
            Assert.Contains("PayModeV1Page", unpaid);
            Assert.Contains("[toast] Payment unsuccessful", unpaid);
            // NewOrder picks the single order not in the seed's history, so this fails if the run
            // made no order or more than one.
            var order = store.NewOrder().Order;
            Assert.Equal(PaymentStatus.PendingFailed, order.PaymentStatus);
            Assert.Equal(500m, order.OrderValueINR);
            // The failed payment credits nothing: 1001 keeps its starting 750.
            Assert.Equal(750m, store.Find(1001).BalanceINR);
            // The order's long id must appear on the last screen, which is how the pending order
            // is found again in the list.
            Assert.Contains(order.OrderIdLong, Shop.LastScreen(unpaid));

            // From here on, the gateway reports money taken, so the same order or a new one can be
            // paid.
            store.GatewayPays = true;
            // The leading wait lets the phone settle before the menu is opened again in this
            // second run.
            var paid = phone.Run("wait 2", "menu", "tap 4", "wait 1", "tap 5", "wait 2", "tap 2", "wait 3", "show", "quit");
            Assert.Contains("OrderDetailsSuccessfulPage", Shop.LastScreen(paid));
            // The paid 500 is credited once: 750 + 500 = 1250.
            Assert.Equal(1250m, store.Find(1001).BalanceINR);
            // Last is used here rather than NewOrder, so the check holds even if the paid retry
            // made an order of its own.
            Assert.Equal(PaymentStatus.PaymentAccepted, store.Orders.Last().Order.PaymentStatus);
        }

        [Fact]
        public async Task ThePayPalPageInTheWebViewLeavesTheOrderPendingAndItsRetryFromMyOrdersPaysIt()
        {
            // A fresh phone, so 1001 starts again at 750.
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            // Tapping 1 on the payment mode page opens the web view; back returns to the payment
            // modes before the gateway is tapped.
            var unpaid = phone.Run(Shop.SignIn("asha.rao@example.com", "Asha1234").Then(
                "menu", "tap 4", "wait 1", "tap 5", "wait 2", "tap 1", "wait 3", "show", "back", "tap 2", "wait 1", "show", "quit"));
            // Cut the output at the web page so the PayPal text is checked on that page and not on
            // an earlier screen.
            var web = unpaid.Substring(unpaid.IndexOf("WebBrowserPage"));
            Assert.Contains("PayPal: no payment was made for order", web);
            // Only the part before the next show is checked, so a loading marker printed later
            // does not count.
            Assert.DoesNotContain("(loading...)", web.Substring(0, web.IndexOf("> show")));
            Assert.Contains("PayModeV1Page", Shop.LastScreen(unpaid));
            Assert.Equal(PaymentStatus.PendingFailed, store.NewOrder().Order.PaymentStatus);
            Assert.Equal(750m, store.Find(1001).BalanceINR);

            // The retry below then goes through the gateway with money taken.
            store.GatewayPays = true;
            // My Orders is opened, the pending order is tapped, and its retry is used; each show
            // prints one of those screens.
            var retried = phone.Run("wait 2", "menu", "tap 2", "wait 2", "tap 2", "wait 3", "show", "tap 1", "wait 2", "tap 1", "wait 3", "show", "quit");
            // The retry button must be on the "Payment Unsuccessful" screen, not just anywhere in
            // the output.
            Assert.Contains("Retry to pay", retried.Substring(retried.IndexOf("=== Payment Unsuccessful")));
            Assert.Contains("OrderDetailsSuccessfulPage", Shop.LastScreen(retried));
            Assert.Equal(1250m, store.Find(1001).BalanceINR);
            // NewOrder still finds exactly one order, so the retry paid the existing order rather
            // than making a second one.
            Assert.Equal(PaymentStatus.PaymentAccepted, store.NewOrder().Order.PaymentStatus);
        }

        /// <summary>
        /// The typed 350 must reach checkout as 35000 paise (350 × 100); the preset choice must
        /// reach it as 83250 paise, that is Rs 832.50.
        /// </summary>
        [Theory]
        [InlineData("tap 4", "tap 6", "type 5 350", "tap 6", "(INR 35000)")]
        [InlineData("tap 2", "tap 2", "wait 1", "tap 5", "(INR 83250)")]
        public async Task TheCheckoutIsAskedForTheAddedAmountInPaise(string picker, string choice, string amount, string proceed, string paise)
        {
            await using var phone = await Phone.StartAsync();
            // The second sign-in account is used here; only the picker, the choice and the amount
            // steps differ between the cases.
            var output = phone.Run(Shop.SignIn("chitra.nair@example.com", "Chitra99").Then(
                "menu", "tap 4", "wait 1", picker, choice, amount, proceed, "wait 2", "tap 2", "wait 3", "quit"));
            Assert.Contains("[razorpay] checkout of order_", output);
            // The amount in paise is what the checkout line printed for the order_ checkout.
            Assert.Contains(paise, output);
        }

        [Fact]
        public async Task PaidOrdersDoNotReadPendingInMyOrders()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run(Shop.SignIn("ben.carter@example.com", "Ben12345").Then("menu", "tap 2", "wait 3", "show", "quit"));
            Assert.Contains("BV2503106002", Shop.LastScreen(output));
            Assert.DoesNotContain("Pending", Shop.LastScreen(output));
        }

        [Theory]
        [InlineData("INR", "50", null, "Minimum amount is Rs 100.")]
        [InlineData("INR", "abc", null, "Please enter the amount to add.")]
        [InlineData("INR", "150.555", "150.56", "")]
        [InlineData("USD", "1.5", null, "Minimum amount is $ 2.")]
        [InlineData("USD", "2", "2", "")]
        public void AnotherAmountIsCheckedAgainstTheMinimumOfItsCurrency(string currency, string typed, string amount, string error)
        {
            // Both services are null because only the amount check runs; nothing is fetched or
            // sent.
            var wallet = new BraroVan.ViewModels.AddFundsViewModel(null, null) { SelectedCurrencyId = currency };
            // Selecting OtherAmountId for both currencies makes ReturnAmountToAdd read the typed
            // text whichever currency is chosen.
            wallet.SelectedAllowedAmountINR = wallet.SelectedAllowedAmountUSD = BraroVan.ViewModels.AddFundsViewModel.OtherAmountId;
            wallet.OtherAmount = typed;
            // An unparsable or too small entry gives null and sets the error; a valid one gives
            // the amount rounded to two places, so 150.555 becomes 150.56. The expected value is
            // parsed with the invariant culture so "." reads as the decimal point.
            Assert.Equal(amount == null ? (decimal?)null : decimal.Parse(amount, System.Globalization.CultureInfo.InvariantCulture), wallet.ReturnAmountToAdd());
            Assert.Equal(error, wallet.ErrorMessage);
        }
    }
}
