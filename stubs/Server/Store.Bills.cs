// Stand-in for the vendor's billing statements and the records bills point at: past chat/phone sessions (with their
// chat lines) and past orders (with their items, delivered by experts). A statement is the member's ledger entries
// (Store.Ledger.cs), client account or expert earnings, page by page; the catch-up runs bill ended sessions to the
// client and credit experts their share of ended sessions and delivered order items, each once.
using System;
using System.Collections.Generic;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server
{
    /// <summary>
    /// A chat or phone session of a client (initiator) with an expert, charged per started minute after the free time.
    /// </summary>
    public sealed class SessionRecord
    {
        public long Id { get; set; }
        public long ClientId { get; set; }
        public long ExpertId { get; set; }
        public SessionCommMode CommMode { get; set; }
        public decimal RatePerMinuteINR { get; set; }
        public DateTime HiredOn { get; set; }
        /// <summary>Null while the session runs.</summary>
        public DateTime? EndedOn { get; set; }
        public int FreeSeconds { get; set; }
        public List<SessionLine> Lines { get; set; } = new List<SessionLine>();

        public int TotalSeconds => EndedOn.HasValue ? (int)(EndedOn.Value - HiredOn).TotalSeconds : 0;
        public int PaidSeconds => Math.Max(0, TotalSeconds - FreeSeconds);
        public decimal ChargesINR => PaidSeconds == 0 ? 0 : (PaidSeconds + 59) / 60 * RatePerMinuteINR;
        public decimal ExpertEarningsINR => Math.Round(ChargesINR * Store.ExpertShare, 2);
    }

    public sealed class SessionLine
    {
        public long ByUserId { get; set; }
        public string Text { get; set; }
        public DateTime SentOn { get; set; }
    }

    public sealed class OrderRecord
    {
        public long Id { get; set; }
        public long UserId { get; set; }
        public DateTime OrderDate { get; set; }
        public List<OrderItemRecord> Items { get; set; } = new List<OrderItemRecord>();
    }

    public sealed class OrderItemRecord
    {
        public long Id { get; set; }
        public long ItemId { get; set; }
        public ShoppingCartItemIdType ItemIdType { get; set; }
        public string ItemName { get; set; }
        /// <summary>The expert who delivers it; 0 for none (e.g. a puja).</summary>
        public long ExpertId { get; set; }
        public short Quantity { get; set; } = 1;
        public decimal PriceINR { get; set; }
        /// <summary>Null until delivered.</summary>
        public DateTime? DeliveredOn { get; set; }

        public decimal TotalINR => PriceINR * Quantity;
        public decimal ExpertEarningsINR => Math.Round(TotalINR * Store.ExpertShare, 2);
    }

    public sealed partial class Store
    {
        /// <summary>
        /// The part of a session's charges or an item's price the expert earns.
        /// </summary>
        public const decimal ExpertShare = 0.5m;

        public List<SessionRecord> PastSessions => Seed.PastSessions;

        public List<OrderRecord> PastOrders => Seed.PastOrders;

        #region Statements

        /// <summary>
        /// The seeded entries (seed key LedgerEntries) go into the ledger oldest first, each with the balance after
        /// it worked out from the member's seeded balance (or earnings), which they end at.
        /// </summary>
        private void LoadLedgerHistory()
        {
            List<BillingAccount> entries = Seed.LedgerEntries.OrderBy(e => e.CreditDebitDate).ToList();
            foreach (BillingAccount e in entries)
            {
                Account member = Find(e.UserId);
                if (member == null) continue;
                if (e.AccountType == "Expert") member.ExpertEarningsINR -= e.CreditINR;
                else member.BalanceINR -= e.IsCredit ? e.CreditINR : -e.DebitINR;
            }
            foreach (BillingAccount e in entries)
            {
                DateTime on = e.CreditDebitDate;
                Post(e, e.IsCredit, e.AccountType == "Expert");
                e.CreditDebitDate = on;
            }
        }

        /// <summary>
        /// A page of the member's client-account (or expert-earnings) entries, newest first: the oldest ones before
        /// fromAccountId (fetchOld), or the ones after it; 0 starts from the newest.
        /// </summary>
        public List<BillingAccount> Statement(long userId, bool earnings, bool fetchOld, long fromAccountId, int size)
        {
            return Ledger.Where(e => e.UserId == userId && (e.AccountType == "Expert") == earnings
                    && (fromAccountId == 0 || (fetchOld ? e.AccountId < fromAccountId : e.AccountId > fromAccountId)))
                .OrderByDescending(e => e.AccountId).Take(size).Select(StatementRow).ToList();
        }

        /// <summary>
        /// The entry with its types also under the old keys (rtid, dtid, ctid) the bill pages read, and a caption.
        /// </summary>
#pragma warning disable CS0618
        private static BillingAccount StatementRow(BillingAccount e)
        {
            e.RefTypeId = e.RefType;
            e.DebitTypeId = e.DebitType;
            e.CreditTypeId = e.CreditType;
            if (string.IsNullOrEmpty(e.CreditDebitTypeDisplay))
            {
                bool chat = e.DebitType == DebitType.ChatSession || e.CreditType == CreditType.ChatSession;
                e.CreditDebitTypeDisplay = e.RefType == BillingRefType.Session ? (chat ? "Chat Session" : "Phone Session")
                    : e.AccountType == "Expert" ? "Order Earnings"
                    : e.IsCredit ? "Funds Added" : "Order Payment";
            }
            return e;
        }
#pragma warning restore CS0618

        #endregion

        #region Catch-up runs

        /// <summary>
        /// Debits the client for each ended session not yet billed to them (a running one is billed when it ends).
        /// </summary>
        public void BillEndedSessions(long clientId)
        {
            PostEndedSessions(clientId, false);
        }

        /// <summary>
        /// Credits the expert their share of each ended session, and of each order's items they delivered, not yet
        /// credited.
        /// </summary>
        public void CreditExpertEarnings(long expertId)
        {
            PostEndedSessions(expertId, true);
            foreach (OrderRecord o in PastOrders.Where(o => !Billed(expertId, "Expert", BillingRefType.Order, o.Id)).ToList())
            {
                decimal earned = o.Items.Where(i => i.ExpertId == expertId && i.DeliveredOn.HasValue).Sum(i => i.ExpertEarningsINR);
                if (earned > 0)
                {
                    CreditExpert(new BillingAccount
                    {
                        UserId = expertId,
                        RefType = BillingRefType.Order,
                        RefId = o.Id.ToString(),
                        CreditINR = earned,
                        EScreenName = Find(expertId)?.Profile.ScreenName,
                        CScreenName = Find(o.UserId)?.Profile.ScreenName
                    });
                }
            }
        }

        private void PostEndedSessions(long userId, bool expert)
        {
            string account = expert ? "Expert" : "Client";
            foreach (SessionRecord s in PastSessions.Where(s => (expert ? s.ExpertId : s.ClientId) == userId && s.ChargesINR > 0 && !Billed(userId, account, BillingRefType.Session, s.Id)).ToList())
            {
                bool chat = s.CommMode == SessionCommMode.Chat;
                BillingAccount entry = new BillingAccount
                {
                    UserId = userId,
                    RefType = BillingRefType.Session,
                    RefId = s.Id.ToString(),
                    EScreenName = Find(s.ExpertId)?.Profile.ScreenName,
                    CScreenName = Find(s.ClientId)?.Profile.ScreenName
                };
                if (expert)
                {
                    entry.CreditType = chat ? CreditType.ChatSession : CreditType.Session;
                    entry.CreditINR = s.ExpertEarningsINR;
                    CreditExpert(entry);
                }
                else
                {
                    entry.DebitType = chat ? DebitType.ChatSession : DebitType.Session;
                    entry.DebitINR = s.ChargesINR;
                    DebitClient(entry);
                }
            }
        }

        private bool Billed(long userId, string accountType, BillingRefType refType, long refId)
        {
            string id = refId.ToString();
            return Ledger.Any(e => e.UserId == userId && e.AccountType == accountType && e.RefType == refType && e.RefId == id);
        }

        #endregion

        #region Sessions and orders

        /// <summary>
        /// The session if the member took part in it, else null.
        /// </summary>
        public SessionRecord FindPastSession(long userId, string sessionId)
        {
            long id = ParseId(sessionId);
            return PastSessions.FirstOrDefault(s => s.Id == id && (s.ClientId == userId || s.ExpertId == userId));
        }

        /// <summary>
        /// The session's bill as the member sees it (an expert also sees their earnings).
        /// </summary>
        public BillingDetail BillDetail(SessionRecord s, long userId)
        {
            decimal rate = ExchangeRate;
            Member client = Find(s.ClientId)?.Profile ?? new Member(), expert = Find(s.ExpertId)?.Profile ?? new Member();
            bool forExpert = userId == s.ExpertId;
            return new BillingDetail
            {
                RefId = s.Id.ToString(),
                RefTypeId = (byte)BillingRefType.Session,
                UserId = userId.ToString(),
                InitiatorUserId = client.Id,
                ContactUserId = expert.Id,
                InitiatorScreenName = client.ScreenName,
                ContactScreenName = expert.ScreenName,
                SessionCommMode = s.CommMode,
                SessionChargeType = SessionChargeType.PerMinute,
                SessionPaidType = s.FreeSeconds > 0 ? SessionPaidType.Paid_StartsAfterFreeDurationIsOver : SessionPaidType.Paid,
                ExchangeRateUSDToINRSingle = rate,
                SessionRateINR = s.RatePerMinuteINR,
                SessionRateUSD = Math.Round(s.RatePerMinuteINR / rate, 2),
                SessionChargesINR = s.ChargesINR,
                SessionChargesUSD = Math.Round(s.ChargesINR / rate, 2),
                ExpertEarningsINR = forExpert ? s.ExpertEarningsINR : 0,
                ExpertEarningsUSD = forExpert ? Math.Round(s.ExpertEarningsINR / rate, 2) : 0,
                FreeDuration = Math.Min(s.FreeSeconds, s.TotalSeconds),
                PaidDuration = s.PaidSeconds,
                TotalSessionDuration = s.TotalSeconds,
                ExpertEnteredOn = s.HiredOn,
                ExpertHiredOn = s.HiredOn,
                SessionEndedOn = s.EndedOn ?? DateTime.MinValue,
                SessionClosedOn = s.EndedOn ?? DateTime.MinValue,
                ReturnStatus = ReturnStatus.Success
            };
        }

        /// <summary>
        /// The order if the member placed it or delivers one of its items, else null.
        /// </summary>
        public OrderRecord FindPastOrder(long userId, string orderId)
        {
            long id = ParseId(orderId);
            return PastOrders.FirstOrDefault(o => o.Id == id && (o.UserId == userId || o.Items.Any(i => i.ExpertId == userId)));
        }

        /// <summary>
        /// The order's items the member sees: all of them for the client, their own for an expert.
        /// </summary>
        public IEnumerable<OrderItemRecord> VisibleItems(OrderRecord o, long userId)
        {
            return o.Items.Where(i => o.UserId == userId || i.ExpertId == userId);
        }

        public obOrder OrderRow(OrderRecord o)
        {
            decimal value = o.Items.Sum(i => i.TotalINR);
            return new obOrder
            {
                Id = o.Id.ToString(),
                OrderIdLong = o.Id.ToString(),
                UserId = o.UserId.ToString(),
                OrderDate = o.OrderDate,
                PaymentDate = o.OrderDate,
                PaymentStatus = PaymentStatus.FundsAllocatedSuccessfully,
                OrderValueINR = value,
                OrderValueUSD = Math.Round(value / ExchangeRate, 2),
                ItemsValueINR = value,
                ItemsValueUSD = Math.Round(value / ExchangeRate, 2),
                PaymentProcessedINR = value,
                ReturnStatus = ReturnStatus.Success
            };
        }

        /// <summary>
        /// The item as a cart line; an expert's delivered item names the credit that paid them for it.
        /// </summary>
        public obShoppingCart OrderItemRow(OrderRecord o, OrderItemRecord i)
        {
            decimal rate = ExchangeRate;
            BillingAccount credit = Ledger.FirstOrDefault(e => e.UserId == i.ExpertId && e.AccountType == "Expert" && e.RefType == BillingRefType.Order && e.RefId == o.Id.ToString());
            return new obShoppingCart
            {
                Id = i.Id.ToString(),
                OrderItemId = i.Id.ToString(),
                OrderId = o.Id,
                OrderIdLong = o.Id.ToString(),
                OrderDate = o.OrderDate,
                CreatedOn = o.OrderDate,
                UserId = o.UserId.ToString(),
                CScreenName = Find(o.UserId)?.Profile.ScreenName,
                ScreenNameSupplier = Find(i.ExpertId)?.Profile.ScreenName,
                ItemId = i.ItemId.ToString(),
                ItemIdType = i.ItemIdType,
                ItemName = i.ItemName,
                Quantity = i.Quantity,
                PriceINR = i.PriceINR,
                OfferPriceINR = i.PriceINR,
                PriceUSD = Math.Round(i.PriceINR / rate, 2),
                OfferPriceUSD = Math.Round(i.PriceINR / rate, 2),
                TotalPriceINR = i.TotalINR,
                TotalPriceUSD = Math.Round(i.TotalINR / rate, 2),
                ExchangeRateUSDToINRSingle = rate,
                IsOrderItemExists = true,
                IsItemBilled = credit != null,
                ItemDeliveryStatus = i.DeliveredOn.HasValue ? ItemDeliveryStatus.Completed : ItemDeliveryStatus.NotDelivered,
                ItemDeliveredOn = i.DeliveredOn,
                BillingRefId = credit?.RefId,
                BillingRefIdType = credit?.RefType ?? BillingRefType.None,
                BillingCreditINR = credit?.CreditINR ?? 0,
                BillingCreditUSD = credit?.CreditUSD ?? 0,
                BillingCreditDebitDate = credit?.CreditDebitDate,
                ExpertAccountId = credit?.AccountId.ToString()
            };
        }

        /// <summary>
        /// The items the expert delivers, newest order first: those still to deliver, or those delivered.
        /// </summary>
        public IEnumerable<obShoppingCart> ClientSessions(long expertId, bool delivered)
        {
            return PastOrders.OrderByDescending(o => o.OrderDate)
                .SelectMany(o => o.Items.Where(i => i.ExpertId == expertId && i.DeliveredOn.HasValue == delivered).Select(i => OrderItemRow(o, i)));
        }

        #endregion
    }
}
