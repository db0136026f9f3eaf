// Stand-in for the vendor's billing statements: a member's ledger entries (Store.Ledger.cs), client account or expert
// earnings, page by page; the catch-up runs that bill ended sessions the app left unbilled (Store.Sessions.cs) and
// credit experts their share of such sessions and of the order items they delivered (Store.Commerce.cs), each once;
// a session's bill; the order items an expert delivers. The seed's history (past entries, sessions, orders) joins
// the ledger, session and order tables at start.
using System;
using System.Collections.Generic;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server
{
    public sealed partial class Store
    {
        #region History and statements

        /// <summary>
        /// The seed's past sessions and orders join their tables; its past entries (seed key LedgerEntries) go into
        /// the ledger oldest first, each with the balance after it worked out from the member's seeded balance (or
        /// earnings), which they end at.
        /// </summary>
        private void LoadLedgerHistory()
        {
            foreach (SessionRecord s in Seed.SessionHistory)
            {
                Sessions[s.Id] = s;
            }
            Orders.AddRange(Seed.OrderHistory);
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
        /// The entry with its types also under the old keys (rtid, dtid, ctid) the bill pages read, a caption and the
        /// parties' names.
        /// </summary>
#pragma warning disable CS0618
        private BillingAccount StatementRow(BillingAccount e)
        {
            e.RefTypeId = e.RefType;
            e.DebitTypeId = e.DebitType;
            e.CreditTypeId = e.CreditType;
            if (string.IsNullOrEmpty(e.CreditDebitTypeDisplay))
            {
                bool chat = e.DebitType == DebitType.ChatSession || e.CreditType == CreditType.ChatSession
                    || FindSession(e.RefId)?.Request?.SessionCommMode == SessionCommMode.Chat;
                e.CreditDebitTypeDisplay = e.RefType == BillingRefType.Session ? (chat ? "Chat Session" : "Phone Session")
                    : e.AccountType == "Expert" ? "Order Earnings"
                    : e.IsCredit ? "Funds Added" : "Order Payment";
            }
            if (string.IsNullOrEmpty(e.EScreenName) && e.RefType == BillingRefType.Session && FindSession(e.RefId) is SessionRecord s)
            {
                e.EScreenName = Find(s.ExpertId)?.Profile.ScreenName;
                e.CScreenName = Find(s.ClientId)?.Profile.ScreenName;
            }
            else if (string.IsNullOrEmpty(e.EScreenName) && e.RefType == BillingRefType.Order && Orders.FirstOrDefault(r => r.Order.Id == e.RefId) is OrderRecord o)
            {
                e.EScreenName = Find(o.Items.Select(ExpertOf).FirstOrDefault(id => id > 0))?.Profile.ScreenName;
                e.CScreenName = Find(ParseId(o.Order.UserId))?.Profile.ScreenName;
            }
            return e;
        }
#pragma warning restore CS0618

        #endregion

        #region Catch-up runs

        /// <summary>
        /// Debits the client for each ended session with a fee that is not yet billed to them.
        /// </summary>
        public void BillEndedSessions(long clientId)
        {
            PostEndedSessions(clientId, false);
        }

        /// <summary>
        /// Credits the expert their share of each ended session, and of each paid order's items they delivered, not
        /// yet credited.
        /// </summary>
        public void CreditExpertEarnings(long expertId)
        {
            PostEndedSessions(expertId, true);
            foreach (OrderRecord o in Orders.Where(o => o.Paid && !Ledger.Any(e => e.UserId == expertId && e.AccountType == "Expert"
                && e.RefType == BillingRefType.Order && e.RefId == o.Order.Id)).ToList())
            {
                decimal earned = Math.Round(DeliveredBy(o, expertId).Sum(i => i.TotalPriceINR) * ExpertSharePercent / 100m, 2);
                if (earned > 0)
                {
                    CreditExpert(new BillingAccount
                    {
                        UserId = expertId,
                        RefType = BillingRefType.Order,
                        RefId = o.Order.Id,
                        CreditINR = earned,
                        EScreenName = Find(expertId)?.Profile.ScreenName,
                        CScreenName = Find(ParseId(o.Order.UserId))?.Profile.ScreenName
                    });
                }
            }
        }

        private void PostEndedSessions(long userId, bool expert)
        {
            foreach (SessionRecord s in Sessions.Values.Where(s => (expert ? s.ExpertId : s.ClientId) == userId && s.Ended && s.FeesINR > 0
                && !(expert ? s.ExpertAccountUpdated : s.ClientAccountUpdated)).ToList())
            {
                bool chat = s.Request.SessionCommMode == SessionCommMode.Chat;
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
                    entry.CreditINR = s.EarningsINR;
                    CreditExpert(entry);
                    s.ExpertAccountUpdated = true;
                }
                else
                {
                    entry.DebitType = chat ? DebitType.ChatSession : DebitType.Session;
                    entry.DebitINR = s.FeesINR;
                    DebitClient(entry);
                    s.ClientAccountUpdated = true;
                }
            }
        }

        #endregion

        #region Bills and client orders

        /// <summary>
        /// The session's bill as one of its parties sees it (an expert also sees their earnings); null for anyone else.
        /// </summary>
        public BillingDetail BillDetail(string sessionId, long userId)
        {
            SessionRecord s = FindSession(sessionId);
            if (s == null || (s.ClientId != userId && s.ExpertId != userId))
            {
                return null;
            }
            Member client = Find(s.ClientId)?.Profile ?? new Member(), expert = Find(s.ExpertId)?.Profile ?? new Member();
            bool forExpert = userId == s.ExpertId;
            DateTime hired = s.HiredOn ?? s.CreatedOn, entered = s.AcceptedOn ?? hired, ended = s.EndedOn ?? hired;
            return new BillingDetail
            {
                RefId = s.Id.ToString(),
                RefTypeId = (byte)BillingRefType.Session,
                UserId = userId.ToString(),
                InitiatorUserId = client.Id,
                ContactUserId = expert.Id,
                InitiatorScreenName = client.ScreenName,
                ContactScreenName = expert.ScreenName,
                SessionCommMode = s.Request.SessionCommMode,
                SessionChargeType = s.Request.SessionChargeType == SessionChargeType.Per_Minute ? SessionChargeType.PerMinute : s.Request.SessionChargeType,
                SessionPaidType = s.FreeSeconds > 0 ? SessionPaidType.Paid_StartsAfterFreeDurationIsOver : SessionPaidType.Paid,
                ExchangeRateUSDToINRSingle = ExchangeRate,
                SessionRateINR = s.Request.SessionFeesINR,
                SessionRateUSD = Math.Round(s.Request.SessionFeesINR / ExchangeRate, 2),
                SessionChargesINR = s.FeesINR,
                SessionChargesUSD = s.FeesUSD,
                ExpertEarningsINR = forExpert ? s.EarningsINR : 0,
                ExpertEarningsUSD = forExpert ? s.EarningsUSD : 0,
                FreeDuration = s.FreeSeconds,
                PaidDuration = s.PaidSeconds,
                TotalSessionDuration = (int)(ended - entered).TotalSeconds,
                ExpertEnteredOn = entered,
                ExpertHiredOn = hired,
                SessionEndedOn = ended,
                SessionClosedOn = ended,
                ReturnStatus = ReturnStatus.Success
            };
        }

        /// <summary>
        /// The expert who delivers the item: a service's expert, the expert an e-mail reading is bought from, or the
        /// expert whose offer in a message is bought; 0.
        /// </summary>
        private long ExpertOf(obShoppingCart item)
        {
            return item.ItemIdType == ShoppingCartItemIdType.ServiceId ? FindCatalogueItem(item.ItemId)?.ExpertUserId ?? 0
                : OfferOf(item) is MailBoxLine offer ? offer.ByUserId
                : IsExpertItem(item) ? ParseId(item.ItemId) : 0;
        }

        private IEnumerable<obShoppingCart> DeliveredBy(OrderRecord o, long expertId)
        {
            return o.Items.Where(i => i.ItemDeliveryStatus == ItemDeliveryStatus.Completed && ExpertOf(i) == expertId);
        }

        /// <summary>
        /// The items of the order the expert delivers (what an expert's earnings bill for the order lists).
        /// </summary>
        public List<obShoppingCart> ItemsOfExpert(Account expert, string orderId)
        {
            OrderRecord o = Orders.FirstOrDefault(r => r.Order.Id == orderId);
            return expert == null || o == null ? new List<obShoppingCart>() : o.Items.Where(i => ExpertOf(i) == expert.Id).ToList();
        }

        /// <summary>
        /// The paid order items the expert delivers, newest order first: those still to deliver, or those delivered,
        /// each with the client's name and the credit that paid the expert for it.
        /// </summary>
        public IEnumerable<obShoppingCart> ClientSessions(long expertId, bool delivered)
        {
            return Orders.Where(o => o.Paid).OrderByDescending(o => o.Order.OrderDate).SelectMany(o => o.Items
                .Where(i => ExpertOf(i) == expertId && (i.ItemDeliveryStatus == ItemDeliveryStatus.Completed) == delivered)
                .Select(i =>
                {
                    BillingAccount credit = Ledger.FirstOrDefault(e => e.UserId == expertId && e.AccountType == "Expert" && e.RefType == BillingRefType.Order && e.RefId == o.Order.Id);
                    obShoppingCart row = Copy(i);
                    row.CreatedOn = o.Order.OrderDate;
                    row.CScreenName = Find(ParseId(o.Order.UserId))?.Profile.ScreenName;
                    row.BillingRefId = credit?.RefId;
                    row.BillingRefIdType = credit?.RefType ?? BillingRefType.None;
                    row.BillingCreditINR = credit?.CreditINR ?? 0;
                    row.BillingCreditUSD = credit?.CreditUSD ?? 0;
                    row.BillingCreditDebitDate = credit?.CreditDebitDate;
                    row.ExpertAccountId = credit?.AccountId.ToString();
                    return row;
                }));
        }

        #endregion
    }
}
