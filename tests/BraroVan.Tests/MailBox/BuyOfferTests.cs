using System.Threading.Tasks;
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
            Assert.Contains("Rs 500.0 | ($ 6.01) | [4] <Buy now>", output.Shown(2));
            Assert.Contains("TransDetailsPage", output.Shown());
        }
    }
}
