using BraroVan.Statics;

namespace BraroVan.Helpers
{
    /// <summary>
    /// The shop pages that hand an order over to the payment gateway. The order travels in the
    /// query ("?userId_orderId_accessCode"). With the BRAROVAN_API_URL override set, both point
    /// at that server instead.
    /// </summary>
    public static class BillJunction
    {
        private const string ShopPortalUrl = "https://www.shopportal.example/";

        private const string RedirectToPGPage = "shopping/commerce/storeapp/redirecttopg.aspx";

        private const string RedirectToPGSandboxPage = "shopping/commerce/storeapp/sandbox/redirecttopg.aspx";

        public static string RedirectToPGPreURL => (AppObject.WebApiUrlOverride ?? ShopPortalUrl) + RedirectToPGPage;

        public static string RedirectToPGPreURLSandbox => (AppObject.WebApiUrlOverride ?? ShopPortalUrl) + RedirectToPGSandboxPage;
    }
}
