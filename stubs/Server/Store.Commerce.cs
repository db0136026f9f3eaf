// Stand-in for the vendor's shop tables: cart lines with the reading details sent with them, the groups a
// checkout freezes, orders and their items, posted requests with their reading details, and the payment
// gateway's own record of each collection it was asked for (which answers unpaid unless a test sets
// GatewayPays). Money moves only through the ledger (Store.Ledger.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using BraroVan.Models;
using Newtonsoft.Json;

namespace BraroVan.Server
{
    public sealed class CartLine
    {
        public obShoppingCart Item { get; set; }

        public ShoppingPersonBasicDetails Details { get; set; }

        public List<string> GroupIds { get; } = new List<string>();

        public bool Removed { get; set; }

        /// <summary>The paid order the line became (it has left the cart); 0 while it is in the cart.</summary>
        public long OrderId { get; set; }
    }

    public sealed class OrderRecord
    {
        public obOrder Order { get; set; }

        public List<obShoppingCart> Items { get; } = new List<obShoppingCart>();

        public List<ShoppingPersonBasicDetails> Details { get; } = new List<ShoppingPersonBasicDetails>();

        public List<long> CartIds { get; } = new List<long>();

        /// <summary>Paid orders are PaymentAccepted, the status the order pages read as successful.</summary>
        public bool Paid => Order.PaymentStatus == PaymentStatus.PaymentAccepted;
    }

    /// <summary>The payment gateway's order (its token) for one attempt to collect an order's amount.</summary>
    public sealed class GatewayOrder
    {
        public string Token { get; set; }

        public long OrderId { get; set; }

        public decimal Amount { get; set; }

        public string Currency { get; set; }

        public bool Paid { get; set; }

        public string PaymentId { get; set; }

        public bool Settled { get; set; }
    }

    public sealed partial class Store
    {
        private long nextCartId = 60000;
        private long nextGroupId = 800;
        private long nextOrderId = 7000;
        private long nextOrderItemId = 95000;
        private long nextDetailsId = 90000;
        private long nextPostRequestId = 3000;

        public List<CartLine> Cart { get; } = new List<CartLine>();

        public List<OrderRecord> Orders { get; } = new List<OrderRecord>();

        public List<obPostRequest> PostRequests { get; } = new List<obPostRequest>();

        public List<obReadingDetails> ReadingDetails { get; } = new List<obReadingDetails>();

        public List<GatewayOrder> GatewayOrders { get; } = new List<GatewayOrder>();

        /// <summary>
        /// False: the gateway collects nothing (every checkout ends unpaid). Only test code sets it true.
        /// </summary>
        public bool GatewayPays { get; set; }

        internal static T Copy<T>(T value)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }

        private static string Text(long id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }

        #region Catalogue prices

        /// <summary>
        /// The service or puja with this id, or null.
        /// </summary>
        public SeedItem FindCatalogueItem(string id)
        {
            long itemId = ParseId(id);
            return Seed.Services.FirstOrDefault(s => s.Id == itemId) ?? Seed.Pujas.FirstOrDefault(p => p.Id == itemId);
        }

        /// <summary>
        /// 3 for a puja, the service's own type for a service; null for an unknown id.
        /// </summary>
        public byte? InfoTypeOf(SeedItem item)
        {
            return item == null ? (byte?)null : Seed.Pujas.Contains(item) ? (byte)3 : item.InfoTypeId;
        }

        private static bool IsExpertItem(obShoppingCart item)
        {
            return item.ItemIdType == ShoppingCartItemIdType.ExpertIdForCCPE;
        }

        /// <summary>
        /// Sets the line's prices as the catalogue has them today (a service or puja's offer, an expert's e-mail
        /// reading fee, an added amount's dollars at today's rate; an offer bought from a message: its name and expert) and
        /// its totals for its quantity.
        /// </summary>
        public void PriceLine(obShoppingCart item)
        {
            SeedItem catalogue = item.ItemIdType == ShoppingCartItemIdType.ServiceId ? FindCatalogueItem(item.ItemId) : null;
            SeedExpert expert = IsExpertItem(item) ? Seed.Experts.FirstOrDefault(e => e.UserId == ParseId(item.ItemId)) : null;
            if (catalogue != null)
            {
                item.PriceINR = catalogue.PriceINR;
                item.PriceUSD = catalogue.PriceUSD;
                item.OfferPriceINR = catalogue.OfferPriceINR;
                item.OfferPriceUSD = catalogue.OfferPriceUSD;
                item.ItemName = catalogue.Name;
                item.InfoTypeId = InfoTypeOf(catalogue);
            }
            else if (expert != null)
            {
                item.PriceINR = item.OfferPriceINR = expert.EmailReportINR;
                item.PriceUSD = item.OfferPriceUSD = expert.EmailReportUSD;
                item.ScreenNameSupplier = Find(expert.UserId)?.Profile.ScreenName;
            }
            else if (OfferOf(item) is MailBoxLine offer)
            {
                item.ItemName = "Hiring Expert via MailBox Message";
                item.ScreenNameSupplier = Find(offer.ByUserId)?.Profile.ScreenName;
            }
            else if (item.ItemIdType == ShoppingCartItemIdType.AddFunds)
            {
                item.PriceUSD = item.OfferPriceUSD = Math.Round(item.OfferPriceINR / ExchangeRate, 2);
            }
            if (item.Quantity < 1)
            {
                item.Quantity = 1;
            }
            item.TotalPriceINR = item.OfferPriceINR * item.Quantity;
            item.TotalPriceUSD = item.OfferPriceUSD * item.Quantity;
            item.ExchangeRateUSDToINRSingle = ExchangeRate;
        }

        #endregion

        #region Cart

        public CartLine AddCartLine(obShoppingCart item)
        {
            if (Find(ParseId(item.UserId)) == null)
            {
                return null;
            }
            item.Id = Text(++nextCartId);
            item.CreatedOn = DateTime.UtcNow;
            item.IsItemBilled = false;
            PriceLine(item);
            CartLine line = new CartLine { Item = item };
            Cart.Add(line);
            return line;
        }

        public CartLine FindCartLine(string id)
        {
            return Cart.FirstOrDefault(l => l.Item.Id == id);
        }

        /// <summary>
        /// The member's lines still in the cart, oldest first. An amount being added to the wallet is not a
        /// purchase and stays out of the cart.
        /// </summary>
        public List<CartLine> CartOf(long userId)
        {
            return Cart.Where(l => ParseId(l.Item.UserId) == userId && !l.Removed && l.OrderId == 0
                && l.Item.ItemIdType != ShoppingCartItemIdType.AddFunds).ToList();
        }

        /// <summary>
        /// Lines whose order has been paid leave the cart; the number that left.
        /// </summary>
        public int ConvertPaidLines(long userId)
        {
            int moved = 0;
            foreach (OrderRecord o in Orders.Where(o => ParseId(o.Order.UserId) == userId && o.Paid))
            {
                foreach (CartLine line in Cart.Where(l => o.CartIds.Contains(ParseId(l.Item.Id)) && l.OrderId == 0))
                {
                    line.OrderId = ParseId(o.Order.Id);
                    moved++;
                }
            }
            return moved;
        }

        /// <summary>
        /// Freezes the member's cart as it is now under a new group id (the checkout reads it back).
        /// </summary>
        public string FreezeCart(long userId)
        {
            string group = Text(++nextGroupId);
            foreach (CartLine line in CartOf(userId))
            {
                line.GroupIds.Add(group);
            }
            return group;
        }

        public ShoppingPersonBasicDetails SetDetails(CartLine line, ShoppingPersonBasicDetails details)
        {
            details.Id = line.Details?.Id ?? Text(++nextDetailsId);
            details.ShoppingCartId = line.Item.Id;
            details.UserId = line.Item.UserId;
            line.Details = details;
            return details;
        }

        #endregion

        #region Orders

        public OrderRecord FindOrder(long userId, string orderId)
        {
            return Orders.FirstOrDefault(o => o.Order.Id == orderId && ParseId(o.Order.UserId) == userId);
        }

        /// <summary>
        /// A new order of the cart line (ShoppingCartId) or the frozen cart (ShoppingCartGroupId), valued at the
        /// lines' totals; null when there is nothing to order.
        /// </summary>
        public OrderRecord AddOrder(obOrder request)
        {
            long userId = ParseId(request.UserId);
            List<CartLine> lines = !string.IsNullOrEmpty(request.ShoppingCartId)
                ? Cart.Where(l => l.Item.Id == request.ShoppingCartId && ParseId(l.Item.UserId) == userId).ToList()
                : Cart.Where(l => !string.IsNullOrEmpty(request.ShoppingCartGroupId) && l.GroupIds.Contains(request.ShoppingCartGroupId)
                    && ParseId(l.Item.UserId) == userId && !l.Removed && l.OrderId == 0).ToList();
            if (lines.Count == 0 || Find(userId) == null)
            {
                return null;
            }
            return NewOrder(request, lines.Select(l => l.Item).ToList(), lines.Select(l => l.Details).ToList(), lines.Select(l => ParseId(l.Item.Id)));
        }

        /// <summary>
        /// A new order of the same items as an unpaid one (a retry under a new number).
        /// </summary>
        public OrderRecord ReorderOf(OrderRecord old, obOrder request)
        {
            return NewOrder(request, old.Items, old.Details, old.CartIds);
        }

        private OrderRecord NewOrder(obOrder request, List<obShoppingCart> items, List<ShoppingPersonBasicDetails> details, IEnumerable<long> cartIds)
        {
            long id = ++nextOrderId;
            DateTime now = DateTime.UtcNow;
            obOrder order = Copy(request);
            order.Id = Text(id);
            order.OrderIdLong = "BV" + now.ToString("yyMMdd", CultureInfo.InvariantCulture) + id;
            order.InitialAccessCode = RandomNumberGenerator.GetHexString(12, true);
            order.OrderDate = now;
            order.CreatedOn = now;
            order.PaymentGatewayDataList = new System.Collections.ObjectModel.ObservableCollection<obPaymentGatewayData>();
            OrderRecord record = new OrderRecord { Order = order };
            record.CartIds.AddRange(cartIds);
            for (int i = 0; i < items.Count; i++)
            {
                obShoppingCart item = Copy(items[i]);
                item.OrderItemId = item.Id = Text(++nextOrderItemId);
                item.OrderId = id;
                item.OrderIdLong = order.OrderIdLong;
                item.OrderDate = now;
                item.IsOrderItemExists = true;
                record.Items.Add(item);
                record.Details.Add(details[i] == null ? null : Copy(details[i]));
            }
            order.ItemsValueINR = order.OrderValueINR = record.Items.Sum(i => i.TotalPriceINR);
            order.ItemsValueUSD = order.OrderValueUSD = record.Items.Sum(i => i.TotalPriceUSD);
            Describe(order);
            Orders.Add(record);
            return record;
        }

        /// <summary>
        /// The texts the order lists show: "Completed", "Failed" (the gateway reported no payment) or "Pending";
        /// the pay mode's name.
        /// </summary>
        public static void Describe(obOrder order)
        {
            order.PaymentStatusDisplay = order.PaymentStatus == PaymentStatus.PaymentAccepted ? "Completed"
                : order.PaymentStatus == PaymentStatus.PendingFailed ? "Failed" : "Pending";
            order.PaymentModeDisplay = order.PaymentModeId == "2" ? "Wallet" : order.PaymentMode == PaymentMode.None ? "" : order.PaymentMode.ToString();
        }

        /// <summary>
        /// Books an order against the wallet: only an unpaid order whose value the balance covers. The debit
        /// itself is posted by the app (InsertClientAccountDebit).
        /// </summary>
        public bool AllocateFunds(OrderRecord record, obOrder request)
        {
            Account member = Find(ParseId(record.Order.UserId));
            if (record.Paid || member == null || member.BalanceINR < record.Order.OrderValueINR)
            {
                return false;
            }
            record.Order.PaymentStatus = PaymentStatus.PaymentAccepted;
            record.Order.OrderStatus = request.OrderStatus;
            record.Order.PaymentModeId = request.PaymentModeId;
            record.Order.PaymentProcessedINR = record.Order.OrderValueINR;
            record.Order.PaymentProcessedUSD = record.Order.OrderValueUSD;
            Booked(record);
            return true;
        }

        private static void Booked(OrderRecord record)
        {
            record.Order.PaymentDate = DateTime.UtcNow;
            foreach (obShoppingCart item in record.Items)
            {
                item.IsItemBilled = true;
                item.ExpectedItemDeliveryOn = record.Order.PaymentDate.AddDays(3);
            }
            Describe(record.Order);
        }

        #endregion

        #region Payment gateway

        /// <summary>
        /// The gateway's order for collecting the order's amount now (a new token for every attempt).
        /// </summary>
        public GatewayOrder OpenGatewayOrder(OrderRecord record)
        {
            GatewayOrder g = new GatewayOrder
            {
                Token = "order_" + RandomNumberGenerator.GetHexString(14, true),
                OrderId = ParseId(record.Order.Id),
                Amount = record.Order.PaymentProcessedINR,
                Currency = "INR"
            };
            GatewayOrders.Add(g);
            return g;
        }

        /// <summary>
        /// The checkout of a gateway order: collects the amount only when the gateway pays (a test's setting).
        /// </summary>
        public GatewayOrder Checkout(string token)
        {
            GatewayOrder g = GatewayOrders.FirstOrDefault(o => o.Token == token);
            if (g != null && GatewayPays && !g.Paid)
            {
                g.Paid = true;
                g.PaymentId = "pay_" + RandomNumberGenerator.GetHexString(14, true);
            }
            return g;
        }

        /// <summary>
        /// Settles an order after the gateway: what the gateway collected for it (and has not settled yet) goes
        /// into the wallet and, for anything but funds, the order's value is then taken from it; an order with
        /// nothing collected is left pending, marked failed. True when the payment was received.
        /// </summary>
        public bool SettleAfterGateway(OrderRecord record)
        {
            long orderId = ParseId(record.Order.Id);
            GatewayOrder paid = GatewayOrders.FirstOrDefault(g => g.OrderId == orderId && g.Paid && !g.Settled);
            if (record.Paid)
            {
                return true;
            }
            if (paid == null)
            {
                record.Order.PaymentStatus = PaymentStatus.PendingFailed;
                record.Order.OrderStatus = OrderStatus.IncompletePendingPayment;
                Describe(record.Order);
                return false;
            }
            paid.Settled = true;
            long userId = ParseId(record.Order.UserId);
            CreditClient(new BillingAccount { UserId = userId, CreditINR = paid.Amount, RefId = record.Order.Id, RefType = BillingRefType.Order });
            if (record.Items.Any(i => i.ItemIdType != ShoppingCartItemIdType.AddFunds))
            {
                DebitClient(new BillingAccount
                {
                    UserId = userId,
                    DebitINR = record.Order.OrderValueINR,
                    DebitUSD = record.Order.OrderValueUSD,
                    DebitType = DebitType.OrderPayment,
                    RefId = record.Order.Id,
                    RefType = BillingRefType.Order
                });
            }
            record.Order.PaymentStatus = PaymentStatus.PaymentAccepted;
            record.Order.OrderStatus = OrderStatus.PaymentReceived;
            record.Order.ClientAccountUpdated = true;
            Booked(record);
            return true;
        }

        #endregion

        #region Posted requests and reading details

        /// <summary>
        /// The expert a request for an e-mail reading goes to: one who writes them, online first, then the one
        /// with the fewest requests allocated so far.
        /// </summary>
        public SeedExpert AllocateExpert()
        {
            return Seed.Experts.Where(e => e.EmailReportINR > 0)
                .OrderByDescending(e => Find(e.UserId)?.IsOnline == true)
                .ThenBy(e => PostRequests.Count(p => ParseId(p.AllocatedExpertId) == e.UserId))
                .FirstOrDefault();
        }

        public obPostRequest AddPostRequest(obPostRequest request)
        {
            request.Id = request.PostRequestId = Text(++nextPostRequestId);
            request.CreatedOn = request.CurrentDate = DateTime.UtcNow;
            PostRequests.Add(request);
            return request;
        }

        public obReadingDetails AddReadingDetails(obReadingDetails details)
        {
            details.Id = Text(++nextDetailsId);
            ReadingDetails.Add(details);
            return details;
        }

        #endregion
    }
}
