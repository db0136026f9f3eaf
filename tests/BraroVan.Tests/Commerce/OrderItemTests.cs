using System.Linq;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Tests.Support;
using Xunit;

namespace BraroVan.Tests.Commerce
{
    public class OrderItemTests
    {
        [Fact]
        public async Task APendingAllocatedExpertReadingOpensFromMyReadingsItsDetailsAreEditedAndItIsOrdered()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            var line = store.AddCartLine(new obShoppingCart { UserId = "1003", ItemId = "2001", ItemIdType = ShoppingCartItemIdType.Expert, ItemName = "Email Reading", RefIdType = ShoppingCartRefIdType.PostRequest, InfoTypeId = 1 });
            store.SetDetails(line, new ShoppingPersonBasicDetails { FirstName = "Chitra", LastName = "Nair", Gender = "F", DateOfBirth = new System.DateTime(1992, 8, 12, 10, 30, 0), TimeOfBirth = "10:30", PlaceOfBirth = "Pune", CountryId = "India", StateOther = "Maharashtra", Message = new string('x', 80) });
            var output = phone.Run(Shop.SignIn("chitra.nair@example.com", "Chitra99").Then(
                "wait 2", "tap 34", "wait 3", "tap 2", "wait 3", "tap 3", "wait 4", "show", "tap 2", "wait 2", "tap 5", "wait 1", "type 15 Nashik", "tap 19", "wait 3", "show", "tap 3", "wait 3", "show", "quit"));
            var pending = output.Substring(output.IndexOf("=== Reading Details === CartOrderItemNPage"));
            Assert.Contains("Place of birth: Pune", pending);
            var edited = pending.Substring(pending.IndexOf("=== Astro Meera === CartOrderItemPage"));
            Assert.Contains("Place of birth: Nashik", edited);
            Assert.Equal("Nashik", line.Details.PlaceOfBirth);
            Assert.Contains("Amount to pay Rs 250", Shop.LastScreen(output));
        }

        [Fact]
        public async Task ReadingDetailsAreEditedInTheCartAndThePaidOrderShowsItsItemStatus()
        {
            await using var phone = await Phone.StartAsync();
            var store = phone.Store();
            var line = store.AddCartLine(new obShoppingCart { UserId = "1001", ItemId = "30001", ItemIdType = ShoppingCartItemIdType.ServiceId });
            store.SetDetails(line, new ShoppingPersonBasicDetails { FirstName = "Asha", LastName = "Rao", Gender = "F", DateOfBirth = new System.DateTime(1990, 3, 4, 9, 15, 0), TimeOfBirth = "09:15", PlaceOfBirth = "Pune", CountryId = "India", StateOther = "Maharashtra", Message = new string('x', 80) });
            var output = phone.Run(Shop.SignIn("asha.rao@example.com", "Asha1234").Then(
                "tap 2", "wait 3", "tap 3", "wait 2", "tap 1", "wait 2", "tap 5", "wait 1", "type 15 Nashik", "tap 19", "wait 3", "show",
                "tap 2", "wait 2", "tap 1", "wait 2", "tap 4", "wait 3", "menu", "tap 2", "wait 3", "tap 2", "wait 3", "tap 1", "wait 2", "show",
                "back", "wait 1", "tap 2", "wait 2", "show", "quit"));
            var saved = output.Substring(output.IndexOf("> tap 19"));
            Assert.Contains("Nashik", saved.Substring(0, saved.IndexOf("> tap 2")));
            Assert.Equal("Nashik", line.Details.PlaceOfBirth);
            var status = output.Substring(output.IndexOf("=== Order Item Status === OrderItemStatusPage"));
            Assert.Contains("Love life report", status);
            Assert.Contains("Status: Pending", status);
            var paid = Shop.LastScreen(output);
            Assert.Contains("OrderReadingDetailsPage", paid);
            Assert.Contains("Nashik", paid);
            Assert.DoesNotContain("Edit Details", paid);
            Assert.Equal(PaymentStatus.PaymentAccepted, store.Orders.Single().Order.PaymentStatus);
        }
    }
}
