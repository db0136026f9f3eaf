// Stand-in for the vendor's posted-request lists: the questions members ask the advisors (PostRequests,
// Store.Commerce.cs) stay open for a few days; advisors answer in the question's mailbox thread (Store.MailBox.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server
{
    public sealed partial class Store
    {
        /// <summary>
        /// How long a question stays open for replies.
        /// </summary>
        public static readonly TimeSpan QuestionLifetime = TimeSpan.FromDays(3);

        private static DateTime ExpiresOn(obPostRequest q) => (q.CreatedOn ?? DateTime.UtcNow) + QuestionLifetime;

        /// <summary>
        /// Questions newest first, open or expired: the member's own, or every member's (initiatorId 0) of the category.
        /// </summary>
        public IEnumerable<obPostRequest> FindQuestions(long initiatorId, bool expired, string subCategoryId)
        {
            DateTime now = DateTime.UtcNow;
            return PostRequests.Where(q => (initiatorId == 0 || ParseId(q.InitiatorUserId) == initiatorId) && (ExpiresOn(q) <= now) == expired
                    && (string.IsNullOrEmpty(subCategoryId) || q.SubCategoryId == subCategoryId))
                .OrderByDescending(q => q.CreatedOn);
        }

        /// <summary>
        /// The question as readerId sees it: with the asker, the time left to reply and whether the reader has replied.
        /// A row of another member's question names the reader in UserId (IsRequestPostedByMe compares it with the asker).
        /// </summary>
        public obPostRequest QuestionRow(obPostRequest q, long readerId, bool forReader)
        {
            Member asker = Find(ParseId(q.InitiatorUserId))?.Profile ?? new Member();
            DateTime now = DateTime.UtcNow;
            TimeSpan left = ExpiresOn(q) - now;
            MailBoxThread thread = FindMailBox(readerId, ParseId(q.InitiatorUserId), q.PostRequestId);
            obPostRequest row = Copy(q);
            row.UserId = forReader ? Id(readerId) : null;
            row.InitiatorScreenName = asker.ScreenName;
            row.InitiatorFirstName = asker.FirstName;
            row.InitiatorLastName = asker.LastName;
            row.CurrentDate = now;
            row.RequestExpiresOn = ExpiresOn(q);
            row.RequestExpiryIn = left.TotalDays >= 1 ? ((int)Math.Round(left.TotalDays)).ToString(CultureInfo.InvariantCulture)
                : left.TotalHours >= 1 ? ((int)left.TotalHours).ToString(CultureInfo.InvariantCulture)
                : Math.Max(0, (int)left.TotalMinutes).ToString(CultureInfo.InvariantCulture);
            row.RequestExpiryInUnit = left.TotalDays >= 1 ? "days" : left.TotalHours >= 1 ? "hours" : "min";
            row.IsRequestReplied = thread != null && thread.Lines.Any(l => l.ByUserId == readerId);
            return row;
        }
    }
}
