// Stand-in for the vendor's posted-request API: asking the advisors a question, the member's own questions, and the
// open questions of all clients an advisor may answer (paged, newest first). Replies go through the mailbox routes.
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server.Routes
{
    public static class QuestionRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("AddPostRequest", Add, forMember: true);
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

        /// <summary>
        /// The question as posted (SUCCESS, with its id); NotFound for an unknown member, Failed for an empty message.
        /// A member asks only as themself.
        /// </summary>
        private static object Add(ApiCall call)
        {
            obPostRequest request = call.As<obPostRequest>();
            Account asker = call.Member(string.IsNullOrEmpty(request.InitiatorUserId) ? request.UserId : request.InitiatorUserId);
            QuestionRecord question = call.Store.AddQuestion(request);
            if (question == null)
            {
                request.ReturnStatus = asker == null ? ReturnStatus.NotFound : ReturnStatus.Failed;
                return request;
            }
            return call.Store.QuestionRow(question, asker.Id, false);
        }
    }
}
