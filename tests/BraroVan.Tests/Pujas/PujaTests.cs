/*
 * Signs a client in and scripts the puja flow: the category list, the pujas of the first category
 * with INR and USD prices, one puja's detail, and its booking form. screens[n] is the output after
 * the nth show, so screens[5] is what back on the form brings up: a prompt to confirm closing an
 * unfinished order.
 */
using System.Threading.Tasks;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Pujas
{
    public class PujaTests
    {
        [Fact]
        public async Task APujaIsReachedThroughItsCategoryAndBookedOnTheForm()
        {
            await using var phone = await Phone.StartAsync();
            var output = phone.Run("tap 7", "type 1 asha.rao@example.com", "type 2 Asha1234", "tap 4", "wait 2",
                "tap 36", "wait 2", "show", "tap 1", "wait 2", "show", "tap 1", "wait 2", "show", "tap 1", "wait 2", "show", "back", "show", "quit");
            var screens = output.Split("> show");
            Assert.Contains("PujaCategoryListPage", screens[1]);
            Assert.Contains("Prosperity", screens[1]);
            Assert.Contains("Planetary Remedies", screens[1]);
            Assert.Contains("Lakshmi Puja | Rs 1100.00 | ($ 22.00)", screens[2]);
            Assert.Contains("Ganesh Puja", screens[2]);
            Assert.Contains("=== Lakshmi Puja === PujaDetailPage", screens[3]);
            Assert.Contains("<Book Now>", screens[3]);
            Assert.Contains("MessageFormPage", screens[4]);
            Assert.Contains("Lakshmi Puja", screens[4]);
            Assert.Contains("Your order is not completed. Are you sure you want to close?", screens[5]);
        }
    }
}
