// Stand-in for the vendor's mailbox tables: threads between two members (optionally about one posted question) and
// their messages, each member's read / deleted / spam marks, and the hook that tells the other member of a new message.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BraroVan.Models;
using Newtonsoft.Json;

namespace BraroVan.Server
{
    public sealed class MailBoxThread
    {
        public long Id { get; set; }
        public long InitiatorId { get; set; }
        public long ContactId { get; set; }
        public string PostRequestId { get; set; }
        public List<MailBoxLine> Lines { get; } = new List<MailBoxLine>();
        /// <summary>Members who have read the newest message, who removed the thread (until a new message), who called it spam.</summary>
        public HashSet<long> ReadBy { get; } = new HashSet<long>();
        public HashSet<long> DeletedBy { get; } = new HashSet<long>();
        public HashSet<long> SpamBy { get; } = new HashSet<long>();

        public bool Has(long userId) => InitiatorId == userId || ContactId == userId;
        public long Other(long userId) => InitiatorId == userId ? ContactId : InitiatorId;
    }

    public sealed class MailBoxLine
    {
        public long Id { get; set; }
        public long ByUserId { get; set; }
        public string Text { get; set; }
        public decimal? OfferPrice { get; set; }
        public string OfferPriceCurrency { get; set; }
        public DateTime PostTime { get; set; }
    }

    public sealed partial class Store
    {
        private long nextMailBoxId = 60000;
        private long nextMailBoxLineId = 600000;

        public List<MailBoxThread> MailBoxes => Seed.MailBoxes;

        /// <summary>
        /// Called with "@mb:" + the thread row (MBMessage JSON, as the receiver sees it) for the member a new mailbox
        /// message is for; the real-time relay takes it to that member's devices (SendToUser).
        /// </summary>
        public void NotifyMailBox(long userId, string text)
        {
            Log.Line("[mailbox] to " + userId + ": " + (text.Length > 80 ? text.Substring(0, 80) + "..." : text));
            SendToUser(userId, text);
        }

        /// <summary>The thread of the two members (about the posted question, or about none), or null.</summary>
        public MailBoxThread FindMailBox(long userId, long otherId, string postRequestId)
        {
            string pr = string.IsNullOrEmpty(postRequestId) || postRequestId == "0" ? null : postRequestId;
            return MailBoxes.FirstOrDefault(t => t.Has(userId) && t.Has(otherId) && userId != otherId && t.PostRequestId == pr);
        }

        public MailBoxThread FindMailBox(long userId, string mailBoxId)
        {
            long id = ParseId(mailBoxId);
            return MailBoxes.FirstOrDefault(t => t.Id == id && t.Has(userId));
        }

        /// <summary>The threads the member sees (not deleted or spam), newest message first.</summary>
        public IEnumerable<MailBoxThread> VisibleMailBoxes(long userId, string postRequestId)
        {
            return MailBoxes.Where(t => t.Has(userId) && !t.DeletedBy.Contains(userId) && !t.SpamBy.Contains(userId) && t.Lines.Count > 0
                    && (string.IsNullOrEmpty(postRequestId) || postRequestId == "0" || t.PostRequestId == postRequestId))
                .OrderByDescending(t => t.Lines[t.Lines.Count - 1].Id);
        }

        public int CountUnreadMailBoxes(long userId)
        {
            return VisibleMailBoxes(userId, null).Count(t => !t.ReadBy.Contains(userId));
        }

        /// <summary>
        /// Adds the message to its thread (made on the first message), unread for the receiver, and tells the receiver.
        /// Only an expert's message carries an offer price. Null when a member is unknown or not of the thread.
        /// </summary>
        public MBMessage AddMailBoxMessage(MBMessage msg)
        {
            long by = ParseId(string.IsNullOrEmpty(msg.MsgByUserId) ? msg.UserId : msg.MsgByUserId);
            MailBoxThread thread;
            if (!string.IsNullOrEmpty(msg.MailBoxId) && msg.MailBoxId != "0")
            {
                thread = FindMailBox(by, msg.MailBoxId);
            }
            else
            {
                long initiator = ParseId(msg.InitiatorUserId), contact = ParseId(msg.ContactUserId);
                long other = initiator == by ? contact : initiator;
                if (Find(other) == null || other == by)
                {
                    return null;
                }
                thread = FindMailBox(by, other, msg.PostRequestId);
                if (thread == null)
                {
                    thread = new MailBoxThread { Id = ++nextMailBoxId, InitiatorId = by, ContactId = other, PostRequestId = string.IsNullOrEmpty(msg.PostRequestId) || msg.PostRequestId == "0" ? null : msg.PostRequestId };
                    MailBoxes.Add(thread);
                }
            }
            Account sender = Find(by);
            if (thread == null || sender == null)
            {
                return null;
            }
            bool offer = IsExpert(sender.Profile) && msg.OfferPrice > 0;
            thread.Lines.Add(new MailBoxLine
            {
                Id = ++nextMailBoxLineId,
                ByUserId = by,
                Text = msg.Message ?? "",
                OfferPrice = offer ? msg.OfferPrice : null,
                OfferPriceCurrency = offer ? (msg.OfferPriceCurrency ?? sender.Profile.PrimaryCurrency) : null,
                PostTime = DateTime.Now
            });
            long receiver = thread.Other(by);
            thread.ReadBy.Clear();
            thread.ReadBy.Add(by);
            thread.DeletedBy.Clear();
            if (!thread.SpamBy.Contains(receiver))
            {
                NotifyMailBox(receiver, "@mb:" + JsonConvert.SerializeObject(MailBoxRow(thread, thread.Lines[thread.Lines.Count - 1], receiver)));
            }
            return MailBoxRow(thread, thread.Lines[thread.Lines.Count - 1], by);
        }

        /// <summary>Read / Unread mark the thread for the member; Delete and Spam take it from the member's list.</summary>
        public bool ActOnMailBox(long userId, string mailBoxId, MailBoxAction? action)
        {
            MailBoxThread thread = FindMailBox(userId, mailBoxId);
            if (thread == null || action == null)
            {
                return false;
            }
            switch (action.Value)
            {
                case MailBoxAction.Read: thread.ReadBy.Add(userId); break;
                case MailBoxAction.Unread: thread.ReadBy.Remove(userId); break;
                case MailBoxAction.Delete: thread.DeletedBy.Add(userId); break;
                case MailBoxAction.Spam: thread.SpamBy.Add(userId); break;
            }
            return true;
        }

        public static bool IsExpert(Member m)
        {
            return m != null && (m.UserType == "2" || string.Equals(m.UserType, "expert", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>One message of the thread as userId sees it (the thread's fields, the message, the offer in both currencies).</summary>
        public MBMessage MailBoxRow(MailBoxThread thread, MailBoxLine line, long userId)
        {
            Member initiator = Find(thread.InitiatorId)?.Profile ?? new Member(), contact = Find(thread.ContactId)?.Profile ?? new Member();
            Member other = thread.InitiatorId == userId ? contact : initiator;
            string read = thread.ReadBy.Contains(userId) ? "1" : "0";
            MBMessage row = new MBMessage
            {
                Id = Id(line.Id),
                UserId = Id(userId),
                MailBoxId = Id(thread.Id),
                PostRequestId = thread.PostRequestId,
                MailBoxMsgId = Id(line.Id),
                InitiatorUserId = initiator.Id,
                ContactUserId = contact.Id,
                MBInitiatorScreenName = initiator.ScreenName,
                MBContactScreenName = contact.ScreenName,
                MBInitiatorFirstName = initiator.FirstName,
                MBInitiatorLastName = initiator.LastName,
                MBInitiatorPrimaryCurrency = initiator.PrimaryCurrency,
                MBContactPrimaryCurrency = contact.PrimaryCurrency,
                MBInitiatorUserType = initiator.UserType,
                MBContactUserType = contact.UserType,
                OtherPersonScreenName = other.ScreenName,
                OtherPersonPrimaryCurrency = other.PrimaryCurrency,
                MsgByUserId = Id(line.ByUserId),
                MsgInitiatorUserId = initiator.Id,
                MsgContactUserId = contact.Id,
                MsgInitiatorScreenName = initiator.ScreenName,
                MsgContactScreenName = contact.ScreenName,
                Message = line.Text,
                CurrentDate = DateTime.Now,
                PostTime = line.PostTime,
                ReadStatusByInitiator = thread.ReadBy.Contains(thread.InitiatorId) ? "1" : "0",
                ReadStatusByContactUser = thread.ReadBy.Contains(thread.ContactId) ? "1" : "0",
                ReadStatusByMe1 = read == "1",
                IsMsgByMe = line.ByUserId == userId ? "1" : "0",
                IsMsgPRMessage = thread.PostRequestId != null,
                ExchangeRateUSDToINRSingle = ExchangeRate,
                DollarLoad = Seed.DollarLoad
            };
            if (line.OfferPrice.HasValue)
            {
                row.OfferPrice = line.OfferPrice;
                row.OfferPriceCurrency = line.OfferPriceCurrency;
                bool usd = line.OfferPriceCurrency == "USD";
                row.OfferPriceINR = usd ? Math.Round(line.OfferPrice.Value * ExchangeRate, 2) : line.OfferPrice;
                row.OfferPriceUSD = usd ? line.OfferPrice : Math.Round(line.OfferPrice.Value / ExchangeRate, 2);
            }
            return row;
        }

        /// <summary>
        /// The message holding the offer an item bought from the mailbox names (its ItemId; the item is of type
        /// MBMessage or ExpertOfferPriceForService, as the thread's two message cells buy it), or null.
        /// </summary>
        public MailBoxLine OfferOf(obShoppingCart item)
        {
            long id = ParseId(item.ItemId);
            return item.ItemIdType != ShoppingCartItemIdType.MBMessage && item.ItemIdType != ShoppingCartItemIdType.ExpertOfferPriceForService ? null
                : MailBoxes.SelectMany(t => t.Lines).FirstOrDefault(l => l.Id == id && l.OfferPrice.HasValue);
        }

        private static string Id(long id) => Convert.ToString(id, CultureInfo.InvariantCulture);
    }
}
