// Stand-in for the vendor's posted-request API: the member's own questions, and the open questions of all clients an
// advisor may answer (paged, newest first). Asking is AddPostRequest (CommerceRoutes); replies go through the mailbox.
using System.Linq;

namespace BraroVan.Server.Routes
{
    public static class QuestionRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("ReadMyPostedRequests", call =>
            {
                long me = Store.ParseId(call.Arg<string>("uid"));
                call.Member(me);
                return call.Store.FindQuestions(me, call.Arg<bool>("isRequestExpired"), null)
                    .Skip(call.Arg<int>("rowsdone")).Take(call.Arg<int>("pagesize"))
                    .Select(q => call.Store.QuestionRow(q, me, false)).ToList();
            }, forMember: true);
            routes.Add("ReadActivePostedRequests", call =>
            {
                long me = Store.ParseId(call.Arg<string>("UserId"));
                call.Member(me);
                return call.Store.FindQuestions(0, false, call.Arg<string>("CategoryId"))
                    .Skip(call.Arg<int>("rowsDone")).Take(call.Arg<int>("pagesize"))
                    .Select(q => call.Store.QuestionRow(q, me, true)).ToList();
            }, forMember: true);
        }
    }
}
