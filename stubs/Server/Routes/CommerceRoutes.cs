// Stand-in for the vendor's shop API: the cart (lines, reading details, checkout groups, today's prices),
// orders (from a line or a checkout, paid from the wallet or through the gateway, retried), the readings a
// member has bought or still has to pay for, posted requests with an allocated expert, and the catalogue
// facts the order forms ask for (a service's info type, the next puja date, the experts writing readings).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server.Routes
{
    public static class CommerceRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("AddCartItem", AddCartItem, forMember: true);
            routes.Add("AddCartFirstPersonDetails", AddCartFirstPersonDetails, forMember: true);
            routes.Add("ReadCartItems", call => CartOf(call, "UserId").Select(l => l.Item).ToList(), forMember: true);
            routes.Add("ReadCartItem", call => Line(call, call.Arg<string>("ShoppingCartId"))?.Item ?? new obShoppingCart { ReturnStatus = ReturnStatus.NotFound }, forMember: true);
            routes.Add("ReadCartReadingDetails", call => Line(call, call.Arg<string>("ShoppingCartId"))?.Details ?? new ShoppingPersonBasicDetails { ReturnStatus = ReturnStatus.NotFound }, forMember: true);
            routes.Add("GetCountCartItems", call => new obString { data = CartOf(call, "uid").Count.ToString(CultureInfo.InvariantCulture), ReturnStatus = ReturnStatus.Success }, forMember: true);
            routes.Add("RemoveCartItem", RemoveCartItem, forMember: true);
            routes.Add("UpdateCartWithRecentPrice", UpdateCartWithRecentPrice, forMember: true);
            routes.Add("UpdateCartConvertedToOrder", UpdateCartConvertedToOrder, forMember: true);
            routes.Add("AddCartItemsInIntermediate", AddCartItemsInIntermediate, forMember: true);
            routes.Add("ReadCartItemsIntermediate", call =>
            {
                string group = call.Arg<string>("ShoppingCartGroupId");
                return CartOf(call, "UserId").Where(l => l.GroupIds.Contains(group)).Select(l => l.Item).ToList();
            }, forMember: true);

            routes.Add("AddOrder", AddOrder, forMember: true);
            routes.Add("AddOrderFromExistingOrder", AddOrderFromExistingOrder, forMember: true);
            routes.Add("UpdateOrderStatusOnFundsAllocation", call => Order(call, call.As<obOrder>(), out obOrder o) is OrderRecord r && call.Store.AllocateFunds(r, o), forMember: true);
            routes.Add("UpdateOrderClientMISUpdatedStatus", UpdateOrderClientMISUpdatedStatus, forMember: true);
            routes.Add("UpdateOrderStatusBeforePGForRetryOrder", UpdateOrderStatusBeforePGForRetryOrder, forMember: true);
            routes.Add("GetOrderTokenFromPG", GetOrderTokenFromPG, forMember: true);
            routes.Add("UpdateOrderStatusAndClientAccountAfterPG", UpdateOrderStatusAndClientAccountAfterPG, forMember: true);
            routes.Add("ReadOrder", call => Reply(call, call.Arg<string>("OrderId")), forMember: true);
            routes.Add("ReadOrderItems", call => Order(call, call.Arg<string>("OrderId"))?.Items ?? call.Store.ItemsOfExpert(Member(call, "UserId"), call.Arg<string>("OrderId")), forMember: true);
            routes.Add("ReadOrderItem", call => OrderItem(call, out _) ?? new obShoppingCart { ReturnStatus = ReturnStatus.NotFound }, forMember: true);
            routes.Add("ReadOrderReadingDetails", call => OrderItem(call, out ShoppingPersonBasicDetails d, true) == null || d == null
                ? new ShoppingPersonBasicDetails { ReturnStatus = ReturnStatus.NotFound } : d, forMember: true);
            routes.Add("ReadMyOrders", ReadMyOrders, forMember: true);
            routes.Add("ReadMyReadingsAndItemsBilled", call => Page(call, "pageSize", Member(call, "UserId") is Account a
                ? call.Store.Orders.Where(o => o.Paid && o.Order.UserId == a.Profile.Id).SelectMany(o => o.Items).Where(IsReading).Select(Billed).Reverse() : null), forMember: true);
            routes.Add("ReadPendingItems", call => Page(call, "pageSize", CartOf(call, "UserId").Select(l => l.Item).Where(IsReading).Reverse()), forMember: true);

            routes.Add("GetInfoTypeIdForService", GetInfoTypeIdForService);
            routes.Add("GetNearestPujaDate", GetNearestPujaDate);
            routes.Add("ReadExpertProfile", call => ExpertOf(call.Store, call.Store.Seed.Experts.FirstOrDefault(e => e.UserId == Store.ParseId(call.As<Expert>().Id))));
            routes.Add("AllocateExpertToPostRequest", AllocateExpertToPostRequest, forMember: true);
            routes.Add("AddPostRequest", call => call.Member(call.As<obPostRequest>().UserId) == null
                ? new obPostRequest { ReturnStatus = ReturnStatus.NotFound } : Succeeded(call.Store.AddPostRequest(call.As<obPostRequest>())), forMember: true);
            routes.Add("AddUserReadingDetails", call => call.Member(call.As<obReadingDetails>().UserId) == null
                ? new obReadingDetails { ReturnStatus = ReturnStatus.NotFound } : Succeeded(call.Store.AddReadingDetails(call.As<obReadingDetails>())), forMember: true);
        }

        private static T Succeeded<T>(T model) where T : BaseModel
        {
            model.ReturnStatus = ReturnStatus.Success;
            return model;
        }

        private static Account Member(ApiCall call, string name)
        {
            return call.Member(call.Arg<string>(name));
        }

        private static bool IsReading(obShoppingCart item)
        {
            return item.ItemIdType != ShoppingCartItemIdType.AddFunds;
        }

        /// <summary>
        /// A bought reading as My Readings lists it: its order is its billing reference (a tap opens the item).
        /// </summary>
        private static obShoppingCart Billed(obShoppingCart item)
        {
            obShoppingCart row = Store.Copy(item);
            row.BillingRefId = row.OrderId.ToString(CultureInfo.InvariantCulture);
            row.BillingRefIdType = BillingRefType.QOrderRef;
            return row;
        }

        private static List<T> Page<T>(ApiCall call, string sizeName, IEnumerable<T> items)
        {
            int size = call.Arg<int>(sizeName);
            return (items ?? Enumerable.Empty<T>()).Skip(call.Arg<int>("rowsDone")).Take(size > 0 ? size : int.MaxValue).ToList();
        }

        #region Cart

        private static List<CartLine> CartOf(ApiCall call, string userArg)
        {
            Account member = Member(call, userArg);
            return member == null ? new List<CartLine>() : call.Store.CartOf(member.Id);
        }

        /// <summary>
        /// The caller's cart line with this id (UserId names the member), or null.
        /// </summary>
        private static CartLine Line(ApiCall call, string id)
        {
            Account member = Member(call, "UserId");
            CartLine line = call.Store.FindCartLine(id);
            return member != null && line != null && Store.ParseId(line.Item.UserId) == member.Id ? line : null;
        }

        private static object AddCartItem(ApiCall call)
        {
            obShoppingCart item = call.As<obShoppingCart>();
            call.Member(item.UserId);
            CartLine line = call.Store.AddCartLine(item);
            return line == null ? new obShoppingCart { ReturnStatus = ReturnStatus.NotFound } : Succeeded(line.Item);
        }

        /// <summary>
        /// The reading details of a cart line (the line's owner is the member; the form sends no UserId).
        /// </summary>
        private static object AddCartFirstPersonDetails(ApiCall call)
        {
            ShoppingPersonBasicDetails details = call.As<ShoppingPersonBasicDetails>();
            CartLine line = call.Store.FindCartLine(details.ShoppingCartId);
            if (line == null || call.Member(line.Item.UserId) == null)
            {
                return new ShoppingPersonBasicDetails { Id = "", ReturnStatus = ReturnStatus.NotFound };
            }
            return Succeeded(call.Store.SetDetails(line, details));
        }

        private static object RemoveCartItem(ApiCall call)
        {
            obShoppingCart item = call.As<obShoppingCart>();
            CartLine line = call.Store.FindCartLine(item.Id);
            if (line == null || line.Removed || call.Member(line.Item.UserId) == null)
            {
                return new obShoppingCart { ReturnStatus = ReturnStatus.NotFound };
            }
            line.Removed = true;
            return Succeeded(line.Item);
        }

        private static object UpdateCartWithRecentPrice(ApiCall call)
        {
            Account member = call.Member(call.As<obShoppingCart>().UserId);
            if (member == null)
            {
                return new obShoppingCart { ReturnStatus = ReturnStatus.NotFound };
            }
            foreach (CartLine line in call.Store.CartOf(member.Id))
            {
                call.Store.PriceLine(line.Item);
            }
            return new obShoppingCart { UserId = member.Profile.Id, ReturnStatus = ReturnStatus.Success };
        }

        private static object UpdateCartConvertedToOrder(ApiCall call)
        {
            Account member = call.Member(call.As<obShoppingCart>().UserId);
            if (member == null)
            {
                return new obShoppingCart { ReturnStatus = ReturnStatus.NotFound };
            }
            call.Store.ConvertPaidLines(member.Id);
            return new obShoppingCart { UserId = member.Profile.Id, ReturnStatus = ReturnStatus.Success };
        }

        /// <summary>
        /// Freezes the cart for a checkout; the reply's Id is the group.
        /// </summary>
        private static object AddCartItemsInIntermediate(ApiCall call)
        {
            Account member = call.Member(call.As<obShoppingCart>().UserId);
            if (member == null)
            {
                return new obShoppingCart { ReturnStatus = ReturnStatus.NotFound };
            }
            return new obShoppingCart { Id = call.Store.FreezeCart(member.Id), UserId = member.Profile.Id, ReturnStatus = ReturnStatus.Success };
        }

        #endregion

        #region Orders

        private static OrderRecord Order(ApiCall call, string orderId)
        {
            Account member = Member(call, "UserId");
            return member == null ? null : call.Store.FindOrder(member.Id, orderId);
        }

        /// <summary>
        /// The stored order the app's order names (its Id; the owner is the stored order's).
        /// </summary>
        private static OrderRecord Order(ApiCall call, obOrder sent, out obOrder request)
        {
            request = sent;
            OrderRecord record = call.Store.Orders.FirstOrDefault(o => o.Order.Id == sent.Id);
            return record != null && call.Member(record.Order.UserId) != null ? record : null;
        }

        private static obOrder Reply(OrderRecord record, ReturnStatus status)
        {
            if (record == null)
            {
                return new obOrder { ReturnStatus = ReturnStatus.NotFound };
            }
            obOrder copy = Newtonsoft.Json.JsonConvert.DeserializeObject<obOrder>(Newtonsoft.Json.JsonConvert.SerializeObject(record.Order));
            copy.ReturnStatus = status;
            return copy;
        }

        private static obOrder Reply(ApiCall call, string orderId)
        {
            return Reply(Order(call, orderId), ReturnStatus.Success);
        }

        /// <summary>
        /// The order item of the member's order (or, with expertToo, of an item the member delivers) and its details.
        /// </summary>
        private static obShoppingCart OrderItem(ApiCall call, out ShoppingPersonBasicDetails details, bool expertToo = false)
        {
            details = null;
            Account member = Member(call, "UserId");
            string id = call.Arg<string>("OrderItemId");
            OrderRecord record = member == null ? null : call.Store.Orders.FirstOrDefault(o => o.Items.Any(i => i.Id == id)
                && (o.Order.UserId == member.Profile.Id || expertToo && call.Store.ItemsOfExpert(member, o.Order.Id).Any(i => i.Id == id)));
            if (record == null)
            {
                return null;
            }
            int index = record.Items.FindIndex(i => i.Id == id);
            details = record.Details[index];
            return record.Items[index];
        }

        private static object AddOrder(ApiCall call)
        {
            obOrder request = call.As<obOrder>();
            call.Member(request.UserId);
            return Reply(call.Store.AddOrder(request), ReturnStatus.Success);
        }

        private static object AddOrderFromExistingOrder(ApiCall call)
        {
            OrderRecord old = Order(call, call.As<obOrder>(), out obOrder request);
            return Reply(old == null || old.Paid ? null : call.Store.ReorderOf(old, request), ReturnStatus.Success);
        }

        private static object UpdateOrderClientMISUpdatedStatus(ApiCall call)
        {
            OrderRecord record = Order(call, call.As<obOrder>(), out obOrder request);
            if (record == null || !call.Store.Ledger.Any(e => e.RefId == record.Order.Id && e.RefType == BillingRefType.Order))
            {
                return false;
            }
            record.Order.ClientAccountUpdated = request.ClientAccountUpdated;
            return true;
        }

        /// <summary>
        /// A new attempt to pay an unpaid order: its pay mode and amount, a new access code.
        /// </summary>
        private static object UpdateOrderStatusBeforePGForRetryOrder(ApiCall call)
        {
            OrderRecord record = Order(call, call.As<obOrder>(), out obOrder request);
            if (record == null || record.Paid)
            {
                return Reply(null, ReturnStatus.NotFound);
            }
            obOrder order = record.Order;
            order.PaymentMode = request.PaymentMode;
            order.PaymentModeId = request.PaymentModeId;
            order.PaymentStatus = request.PaymentStatus;
            order.OrderStatus = request.OrderStatus;
            order.PaymentProcessedINR = request.PaymentProcessedINR;
            order.PaymentProcessedUSD = request.PaymentProcessedUSD;
            order.InitialAccessCode = System.Security.Cryptography.RandomNumberGenerator.GetHexString(12, true);
            Store.Describe(order);
            return Reply(record, ReturnStatus.Successful);
        }

        /// <summary>
        /// Opens the gateway's order for the amount to collect; its token comes back in the gateway's data.
        /// </summary>
        private static object GetOrderTokenFromPG(ApiCall call)
        {
            OrderRecord record = Order(call, call.As<obOrder>(), out obOrder request);
            if (record == null || record.Paid)
            {
                return Reply(null, ReturnStatus.NotFound);
            }
            GatewayOrder g = call.Store.OpenGatewayOrder(record);
            obPaymentGatewayData sent = request.PaymentGatewayDataList.FirstOrDefault(p => p.PaymentGateway == request.PaymentGateway) ?? new obPaymentGatewayData();
            sent.PaymentGateway = request.PaymentGateway;
            sent.TokenId = g.Token;
            sent.AmountToPG = g.Amount;
            sent.CurrencyToPG = g.Currency;
            obOrder reply = Reply(record, ReturnStatus.Successful);
            reply.PaymentGatewayDataList.Add(sent);
            return reply;
        }

        /// <summary>
        /// Settles the order by what the gateway really collected (not by what the app reports): Received, the
        /// wallet and the order updated; else NotReceived with the app's error, the order pending and failed.
        /// </summary>
        private static object UpdateOrderStatusAndClientAccountAfterPG(ApiCall call)
        {
            OrderRecord record = Order(call, call.As<obOrder>(), out obOrder request);
            if (record == null)
            {
                return Reply(null, ReturnStatus.NotFound);
            }
            bool received = call.Store.SettleAfterGateway(record);
            obOrder reply = Reply(record, ReturnStatus.Successful);
            foreach (obPaymentGatewayData pg in request.PaymentGatewayDataList)
            {
                pg.PaymentStatus = received ? PaymentStatus.Received : PaymentStatus.NotReceived;
                reply.PaymentGatewayDataList.Add(pg);
            }
            return reply;
        }

        private static object ReadMyOrders(ApiCall call)
        {
            Account member = Member(call, "UserId");
            if (member == null)
            {
                return new List<obOrder>();
            }
            bool hideOld = call.Arg<bool>("DoNotShowOldPendingOrders");
            DateTime from = DateTime.UtcNow.AddDays(-30);
            int take = call.Arg<int>("rowstobeDone");
            return call.Store.Orders.Where(o => o.Order.UserId == member.Profile.Id && (o.Paid || !hideOld || o.Order.OrderDate > from))
                .Reverse().Skip(call.Arg<int>("rowsdone")).Take(take > 0 ? take : int.MaxValue)
                .Select(o => Reply(o, ReturnStatus.Success)).ToList();
        }

        #endregion

        #region Catalogue facts for the order forms

        private static object GetInfoTypeIdForService(ApiCall call)
        {
            SeedItem item = call.Store.FindCatalogueItem(call.Arg<string>("serviceid"));
            return item == null ? new Item { ReturnStatus = ReturnStatus.NotFound }
                : new Item { Id = item.Id.ToString(CultureInfo.InvariantCulture), InfoTypeId = call.Store.InfoTypeOf(item), ReturnStatus = ReturnStatus.Success };
        }

        /// <summary>
        /// The date of the next puja held (as "MM/dd/yyyy HH:mm:ss"); NotFound when none is ahead.
        /// </summary>
        private static object GetNearestPujaDate(ApiCall call)
        {
            DateTime? next = call.Store.Seed.Pujas.Select(p => p.EventDate).Where(d => d > DateTime.UtcNow).OrderBy(d => d).FirstOrDefault();
            return next == null ? new obString { ReturnStatus = ReturnStatus.NotFound }
                : new obString { data = next.Value.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture), ReturnStatus = ReturnStatus.Success };
        }

        /// <summary>
        /// The expert's profile as the expert list reads it (Store.FindExpert); NotFound for none.
        /// </summary>
        private static Expert ExpertOf(Store store, SeedExpert e)
        {
            Expert expert = e == null ? null : store.FindExpert(e.UserId, SessionCommMode.None);
            if (expert == null)
            {
                return new Expert { ReturnStatus = ReturnStatus.NotFound };
            }
            expert.ReturnStatus = ReturnStatus.Success;
            return expert;
        }

        private static object AllocateExpertToPostRequest(ApiCall call)
        {
            obPostRequest request = call.As<obPostRequest>();
            if (call.Member(request.UserId) == null)
            {
                return new Expert { ReturnStatus = ReturnStatus.NotFound };
            }
            return ExpertOf(call.Store, call.Store.AllocateExpert());
        }

        #endregion
    }
}
