// Stand-in for the vendor's statement and bill API: a member's statement (client account or expert earnings) page by
// page, the catch-up runs before it, a session's bill and chat transcript, an order and its items, and an expert's
// client orders still to deliver or delivered.
using System.Collections.Generic;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server.Routes
{
    public static class BillRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("GetBillingStatementAsync", call =>
            {
                long uid = Store.ParseId(call.Arg<string>("userid"));
                call.Member(uid);
                int size = call.Arg<int>("pagesize");
                return call.Store.Statement(uid, call.Arg<string>("billingtypeid") == "1", call.Arg<bool>("FetchOld"), call.Arg<long>("AccountId"), size > 0 ? size : 15);
            }, forMember: true);
            routes.Add("SyncClientAccountForAllTypes", call => CatchUp(call, call.Store.BillEndedSessions), forMember: true);
            routes.Add("UpdateExpertEarningsInExpertAccountForAllTypes", call => CatchUp(call, call.Store.CreditExpertEarnings), forMember: true);
            routes.Add("GetBillDetails", call =>
            {
                long uid = Store.ParseId(call.Arg<string>("uid"));
                call.Member(uid);
                SessionRecord session = call.Store.FindPastSession(uid, call.Arg<string>("RefId"));
                return session == null ? null : call.Store.BillDetail(session, uid);
            }, forMember: true);
            routes.Add("GetChatSessionDetailsForTranscript", call =>
            {
                long uid = Store.ParseId(call.Arg<string>("userid"));
                call.Member(uid);
                SessionRecord s = call.Store.FindPastSession(uid, call.Arg<string>("chatid"));
                return s == null ? null : new SessionRequestObject
                {
                    SessionId = s.Id.ToString(),
                    InitiatorUserId = s.ClientId.ToString(),
                    InitiatorScreenName = call.Store.Find(s.ClientId)?.Profile.ScreenName,
                    ContactUserId = s.ExpertId.ToString(),
                    ContactScreenName = call.Store.Find(s.ExpertId)?.Profile.ScreenName
                };
            }, forMember: true);
            routes.Add("GetChatTranscript", Transcript, forMember: true);
            routes.Add("ReadOrder", call =>
            {
                OrderRecord order = Order(call, out long uid);
                return order == null ? null : call.Store.OrderRow(order);
            }, forMember: true);
            routes.Add("ReadOrderItems", call =>
            {
                OrderRecord order = Order(call, out long uid);
                return order == null ? new List<obShoppingCart>() : call.Store.VisibleItems(order, uid).Select(i => call.Store.OrderItemRow(order, i)).ToList();
            }, forMember: true);
            routes.Add("ReadOrderItem", call =>
            {
                long uid = Store.ParseId(call.Arg<string>("UserId"));
                call.Member(uid);
                long id = Store.ParseId(call.Arg<string>("OrderItemId"));
                OrderRecord order = call.Store.PastOrders.FirstOrDefault(o => o.Items.Any(i => i.Id == id));
                OrderItemRecord item = order == null ? null : call.Store.VisibleItems(order, uid).FirstOrDefault(i => i.Id == id);
                return item == null ? null : call.Store.OrderItemRow(order, item);
            }, forMember: true);
            routes.Add("ReadMyClientSessionsPending", call => ClientSessions(call, false), forMember: true);
            routes.Add("ReadMyClientSessionsCompleted", call => ClientSessions(call, true), forMember: true);
        }

        /// <summary>
        /// Runs the catch-up for the member (ApiCall.Member: only their own); false for an unknown member.
        /// </summary>
        private static object CatchUp(ApiCall call, System.Action<long> run)
        {
            BillingAccount entry = call.As<BillingAccount>();
            if (call.Member(entry.UserId) == null)
            {
                return false;
            }
            run(entry.UserId);
            return true;
        }

        /// <summary>
        /// The session's chat lines oldest first, rowstobedone of them after the rowsdone already shown.
        /// </summary>
        private static object Transcript(ApiCall call)
        {
            long uid = Store.ParseId(call.Arg<string>("userid"));
            call.Member(uid);
            SessionRecord s = call.Store.FindPastSession(uid, call.Arg<string>("chatid"));
            if (s == null)
            {
                return new List<ChatMsg>();
            }
            int done = int.TryParse(call.Arg<string>("rowsdone"), out int d) ? d : 0;
            int size = int.TryParse(call.Arg<string>("rowstobedone"), out int n) && n > 0 ? n : 15;
            return s.Lines.Skip(done).Take(size).Select((l, i) => new ChatMsg
            {
                MessageId = (done + i + 1).ToString(),
                SessionId = s.Id.ToString(),
                Message = l.Text,
                FromUserId = l.ByUserId.ToString(),
                FromScreenName = call.Store.Find(l.ByUserId)?.Profile.ScreenName,
                ToUserId = (l.ByUserId == s.ClientId ? s.ExpertId : s.ClientId).ToString(),
                CreatedOn = l.SentOn
            }).ToList();
        }

        private static OrderRecord Order(ApiCall call, out long uid)
        {
            uid = Store.ParseId(call.Arg<string>("UserId"));
            call.Member(uid);
            return call.Store.FindPastOrder(uid, call.Arg<string>("OrderId"));
        }

        private static object ClientSessions(ApiCall call, bool delivered)
        {
            long uid = Store.ParseId(call.Arg<string>("userid"));
            call.Member(uid);
            int size = call.Arg<int>("pagesize");
            return call.Store.ClientSessions(uid, delivered).Skip(call.Arg<int>("rowsDone")).Take(size > 0 ? size : 20).ToList();
        }
    }
}
