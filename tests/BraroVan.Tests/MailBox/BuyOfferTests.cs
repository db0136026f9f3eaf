/*
 * Buy an expert's mailbox offer from a client's thread and follow it to checkout, to the gateway,
 * or to payment from the wallet. Shown reads the screen of the n-th show from the end, so Shown(2)
 * is the earlier of two shows. The store is read after the run to check the new order and the
 * expert's client sessions.
 */
using System.Linq;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Tests.Commerce;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.MailBox
{
    public class BuyOfferTests
    {
        [Fact]
        public async Task BuyNowOnAnExpertsOfferOpensTheCheckout()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run(MailBoxSteps.Asha.Then("tap 3", "tap 1", "wait 1", "show", "tap 4", "wait 1", "show", "quit"));
            // The offer in the thread shows Rs 500 with its USD price and a Buy now button.
            Assert.Contains("Rs 500.00 | ($ 6.01) | [4] <Buy now>", output.Shown(2));
            Assert.Contains("TransDetailsPage", output.Shown());
        }

        [Fact]
        public async Task AnOfferAboveTheWalletGoesToTheGatewayAndStaysPendingWhenItTakesNothing()
        {
            await using var phone = await Phone.StartAsync();
            // The balance is set below the Rs 500 offer before the run, so the wallet cannot cover
            // it and payment goes to the gateway.
            phone.Store().Find(1001).BalanceINR = 100;
            var output = phone.Run(MailBoxSteps.Asha.Then("tap 3", "tap 1", "wait 1", "tap 4", "wait 2", "tap 1", "wait 2", "tap 2", "wait 3", "quit"));
            Assert.Contains("[toast] Payment unsuccessful", output);
            // The gateway takes nothing by default, so the order stays PendingFailed.
            Assert.Equal(PaymentStatus.PendingFailed, phone.Store().NewOrder().Order.PaymentStatus);
        }

        [Fact]
        public async Task AnOfferPaidFromTheWalletIsNamedAndListedInTheExpertsClientSessions()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run(MailBoxSteps.Asha.Then("tap 3", "tap 1", "wait 1", "tap 4", "wait 2", "tap 1", "wait 3",
                "menu", "tap 2", "wait 2", "tap 2", "wait 2", "show", "quit"));
            // The wallet payment names the order in the orders list, with the offer price.
            Assert.Contains("Hiring Expert via MailBox Message | @ Rs 500.0", output.Shown());
            // OrderId is compared as text with the order's Id, so the session for expert 2001 must
            // be the one this purchase made.
            Assert.Contains(phone.Store().ClientSessions(2001, false), i => i.OrderId.ToString() == phone.Store().NewOrder().Order.Id);
        }
    }
}
