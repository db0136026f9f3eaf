// Stand-in for the vendor's statement and bill API: a member's statement (client account or expert earnings) page by
// page, the catch-up runs before it, a session's bill, and an expert's client orders still to deliver or delivered.
// A session's transcript and an order's items are served by SessionRoutes and CommerceRoutes.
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
                return call.Store.BillDetail(call.Arg<string>("RefId"), uid);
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

        private static object ClientSessions(ApiCall call, bool delivered)
        {
            long uid = Store.ParseId(call.Arg<string>("userid"));
            call.Member(uid);
            int size = call.Arg<int>("pagesize");
            return call.Store.ClientSessions(uid, delivered).Skip(call.Arg<int>("rowsDone")).Take(size > 0 ? size : 20).ToList();
        }
    }
}
