using BraroVan.Models;

namespace BraroVan.Helpers
{
    /// <summary>
    /// Builds the cart line and the order objects sent to the web API.
    /// </summary>
    public class clsShoppingCart
    {
        public clsShoppingCart()
        {
        }

        /// <summary>
        /// A cart line for one item. The totals are the offer prices times the quantity, e.g. two
        /// of an item offered at 250 INR give TotalPriceINR 500.
        /// </summary>
        public obShoppingCart ReturnShoppingCartObjectForAddingItem(string userId, decimal priceINR, decimal offerPriceINR,
            decimal priceUSD, decimal offerPriceUSD, string itemId, ShoppingCartItemIdType? itemIdType, decimal weight,
            short quantity, string refId, ShoppingCartRefIdType? refIdType)
        {
            obShoppingCart shoppingCart = new obShoppingCart();
            shoppingCart.UserId = userId;
            shoppingCart.SiteId = App.SiteId;
            shoppingCart.ItemId = itemId;
            shoppingCart.ItemIdType = itemIdType;
            shoppingCart.RefId = refId;
            shoppingCart.RefIdType = refIdType;
            shoppingCart.PriceINR = priceINR;
            shoppingCart.OfferPriceINR = offerPriceINR;
            shoppingCart.PriceUSD = priceUSD;
            shoppingCart.OfferPriceUSD = offerPriceUSD;
            shoppingCart.Weight = weight;
            shoppingCart.Quantity = quantity;
            shoppingCart.TotalPriceINR = offerPriceINR * quantity;
            shoppingCart.TotalPriceUSD = offerPriceUSD * quantity;
            return shoppingCart;
        }

        /// <summary>
        /// An order placed from the app for a cart line (shoppingCartId) or a group of lines
        /// (shoppingCartGroupId), paid in the payment mode with the number paymentModeId.
        /// </summary>
        public obOrder ReturnOrderObject(string userId, string siteId, string shoppingCartId, string shoppingCartGroupId,
            bool isOrderByApp, int paymentModeId, PaymentStatus paymentStatus, OrderStatus orderStatus,
            decimal paymentProcessedINR, decimal paymentProcessedUSD)
        {
            obOrder order = new obOrder();
            order.UserId = userId;
            order.SiteId = siteId;
            order.ShoppingCartId = shoppingCartId;
            order.ShoppingCartGroupId = shoppingCartGroupId;
            order.IsOrderByApp = isOrderByApp;
            order.PaymentModeId = System.Convert.ToString(paymentModeId);
            order.PaymentStatus = paymentStatus;
            order.OrderStatus = orderStatus;
            order.PaymentProcessedINR = paymentProcessedINR;
            order.PaymentProcessedUSD = paymentProcessedUSD;
            return order;
        }
    }
}
