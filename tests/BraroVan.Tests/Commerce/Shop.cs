using System.Linq;
using BraroVan.Models;
using BraroVan.Server;
using BraroVan.Tests.Support;
using Microsoft.Extensions.DependencyInjection;

namespace BraroVan.Tests.Commerce
{
    /// <summary>The commands of the shop's paths as a person types them on the phone.</summary>
    static class Shop
    {
        public static object[] SignIn(string email, string password) =>
            new object[] { "tap 7", "type 1 " + email, "type 2 " + password, "tap 4", "wait 2" };

        /// <summary>Home, "Email report", the first advisor, the Email tab, "Consult by email", the form filled in, "Proceed to payment".</summary>
        public static readonly object[] EmailReadingForm =
        {
            "tap 13", "wait 2", "tap 4", "wait 2", "tap 2", "wait 1", "tap 3", "wait 2",
            "type 4 Will my marriage happen this year and what should I know about my partner's family and career?", "tap 5", "wait 1",
            "type 4 Asha", "type 5 Rao", "tap 7", "tap 2", "type 8 12", "type 9 08", "type 10 1992", "type 11 10", "type 12 30", "tap 13",
            "type 15 Pune", "tap 17", "tap 2", "type 18 Maharashtra", "tap 19", "wait 3", "show"
        };

        /// <summary>A reading's details as the form saves them: born 12 Aug 1992, 10:30, in Pune, with an 80-character message.</summary>
        public static ShoppingPersonBasicDetails Details(string firstName, string lastName) => new ShoppingPersonBasicDetails
        {
            FirstName = firstName, LastName = lastName, Gender = "F", DateOfBirth = new System.DateTime(1992, 8, 12, 10, 30, 0), TimeOfBirth = "10:30",
            PlaceOfBirth = "Pune", CountryId = "India", StateOther = "Maharashtra", Message = new string('x', 80)
        };

        public static object[] Then(this object[] first, params object[] more) => first.Concat(more).ToArray();

        public static Store Store(this Phone phone) => phone.Server.Services.GetRequiredService<Store>();

        /// <summary>The one order made since the server started (the seed's past orders left aside).</summary>
        public static OrderRecord NewOrder(this Store store) => store.Orders.Single(o => !store.Seed.OrderHistory.Contains(o));

        /// <summary>What the phone printed after the last "show".</summary>
        public static string LastScreen(string output) => output.Substring(output.LastIndexOf("> show"));
    }
}
