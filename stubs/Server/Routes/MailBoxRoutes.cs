// Stand-in for the vendor's mailbox API: the member's threads (newest message first, in pages), one thread's messages
// (in pages, older or newer than those shown), sending a message (Store.MailBox.cs tells the receiver), the thread's
// id for a member or a posted question, the count of unread threads, and read / unread / delete / spam.
using System.Collections.Generic;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server.Routes
{
    public static class MailBoxRoutes
    {
        public static void Register(ApiRoutes routes)
        {
            routes.Add("ReadMailBoxesByRecentMsgs", Threads, forMember: true);
            routes.Add("GetMailBoxThreadMessagesAsync", Messages, forMember: true);
            routes.Add("AddMailBoxMessageNew", Add, forMember: true);
            routes.Add("ActionMailBoxAsync", call =>
            {
                MBMessage m = call.As<MBMessage>();
                return call.Member(m.UserId) != null && call.Store.ActOnMailBox(Store.ParseId(m.UserId), m.MailBoxId, m.MailBoxAction);
            }, forMember: true);
            routes.Add("GetCountUnreadMailBoxThreads", call =>
            {
                string uid = call.Arg<string>("uid");
                call.Member(uid);
                return new MBInfoOth { UserId = uid, CountUnreadMailBoxThreads = call.Store.CountUnreadMailBoxes(Store.ParseId(uid)).ToString() };
            }, forMember: true);
            routes.Add("GetMailBoxId", call => MailBoxId(call, null), forMember: true);
            routes.Add("GetMailBoxIdForPR", call => MailBoxId(call, call.Arg<string>("PostRequestId")), forMember: true);
        }

        /// <summary>
        /// One row per thread (its newest message): the page after the rowsDone shown, or with fetchNew the threads with
        /// a message newer than FetchNewFrom, or the one thread mailBoxId; only those of the posted question when given.
        /// </summary>
        private static object Threads(ApiCall call)
        {
            string uid = call.Arg<string>("userId");
            call.Member(uid);
            long me = Store.ParseId(uid);
            string mailBoxId = call.Arg<string>("mailBoxId");
            IEnumerable<MailBoxThread> threads = call.Store.VisibleMailBoxes(me, call.Arg<string>("postRequestId"));
            if (!string.IsNullOrEmpty(mailBoxId) && mailBoxId != "0")
            {
                threads = threads.Where(t => t.Id == Store.ParseId(mailBoxId));
            }
            if (call.Arg<bool>("fetchNew"))
            {
                long from = call.Arg<long>("FetchNewFrom");
                threads = threads.Where(t => t.Lines.Last().Id > from);
            }
            else
            {
                threads = threads.Skip(call.Arg<int>("rowsDone")).Take(call.Arg<int>("pagesize"));
            }
            return threads.Select(t => call.Store.MailBoxRow(t, t.Lines.Last(), me)).ToList();
        }

        /// <summary>
        /// The newest page of the thread, or the page just older than smallmsgid, or all newer than largemsgid, oldest
        /// first. Reading the newest messages marks the thread read for the member.
        /// </summary>
        private static object Messages(ApiCall call)
        {
            string uid = call.Arg<string>("uid");
            call.Member(uid);
            long me = Store.ParseId(uid);
            MailBoxThread thread = call.Store.FindMailBox(me, call.Arg<string>("mailboxid"));
            if (thread == null)
            {
                return new List<MBMessage>();
            }
            long small = Store.ParseId(call.Arg<string>("smallmsgid")), large = Store.ParseId(call.Arg<string>("largemsgid"));
            int size = int.TryParse(call.Arg<string>("pagesize"), out int n) && n > 0 ? n : 20;
            IEnumerable<MailBoxLine> lines = thread.Lines;
            if (large > 0)
            {
                lines = lines.Where(l => l.Id > large);
            }
            else
            {
                lines = lines.Where(l => small == 0 || l.Id < small).Reverse().Take(size).Reverse();
            }
            if (small == 0)
            {
                thread.ReadBy.Add(me);
            }
            return lines.Select(l => call.Store.MailBoxRow(thread, l, me)).ToList();
        }

        private static object Add(ApiCall call)
        {
            MBMessage m = call.As<MBMessage>();
            call.Member(string.IsNullOrEmpty(m.MsgByUserId) ? m.UserId : m.MsgByUserId);
            return call.Store.AddMailBoxMessage(m) ?? new MBMessage { ReturnStatus = ReturnStatus.NotFound };
        }

        /// <summary>The thread of the member and the other person (about the posted question when given); "0" when none.</summary>
        private static object MailBoxId(ApiCall call, string postRequestId)
        {
            string uid = call.Arg<string>("uid");
            call.Member(uid);
            MailBoxThread thread = call.Store.FindMailBox(Store.ParseId(uid), Store.ParseId(call.Arg<string>("OtherPersonUserId")), postRequestId);
            return new MBInfoOth { UserId = uid, MailBoxId = thread == null ? "0" : thread.Id.ToString(), IsPRReplied = thread != null && thread.Lines.Count > 0 };
        }
    }
}
