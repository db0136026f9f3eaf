// Stand-in for the vendor's posted-request tables: the questions members ask the advisors (AddPostRequest), open for
// a few days; advisors answer in the question's mailbox thread (Store.MailBox.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BraroVan.Models;

namespace BraroVan.Server
{
    public sealed class QuestionRecord
    {
        public long Id { get; set; }
        public long InitiatorId { get; set; }
        public string Message { get; set; }
        public string SubCategoryId { get; set; }
        public SessionCommMode SessionCommMode { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime ExpiresOn { get; set; }
    }

    public sealed partial class Store
    {
        /// <summary>
        /// How long a question stays open for replies.
        /// </summary>
        public static readonly TimeSpan QuestionLifetime = TimeSpan.FromDays(3);

        private long nextQuestionId = 80000;

        public List<QuestionRecord> Questions { get; } = new List<QuestionRecord>();

        /// <summary>
        /// Opens the member's question; null for an unknown member or an empty message.
        /// </summary>
        public QuestionRecord AddQuestion(obPostRequest request)
        {
            long by = ParseId(string.IsNullOrEmpty(request.InitiatorUserId) ? request.UserId : request.InitiatorUserId);
            if (Find(by) == null || string.IsNullOrWhiteSpace(request.Message))
            {
                return null;
            }
            QuestionRecord question = new QuestionRecord
            {
                Id = ++nextQuestionId,
                InitiatorId = by,
                Message = request.Message.Trim(),
                SubCategoryId = request.SubCategoryId,
                SessionCommMode = request.SessionCommMode,
                CreatedOn = DateTime.Now
            };
            question.ExpiresOn = question.CreatedOn + QuestionLifetime;
            Questions.Add(question);
            return question;
        }

        /// <summary>
        /// Questions newest first, open or expired: the member's own, or every member's (initiatorId 0) of the category.
        /// </summary>
        public IEnumerable<QuestionRecord> FindQuestions(long initiatorId, bool expired, string subCategoryId)
        {
            DateTime now = DateTime.Now;
            return Questions.Where(q => (initiatorId == 0 || q.InitiatorId == initiatorId) && (q.ExpiresOn <= now) == expired
                    && (string.IsNullOrEmpty(subCategoryId) || q.SubCategoryId == subCategoryId))
                .OrderByDescending(q => q.Id);
        }

        /// <summary>
        /// The question as readerId sees it: with the time left to reply and whether the reader has replied. A row of
        /// another member's question names the reader in UserId (IsRequestPostedByMe compares it with the asker).
        /// </summary>
        public obPostRequest QuestionRow(QuestionRecord q, long readerId, bool forReader)
        {
            Member asker = Find(q.InitiatorId)?.Profile ?? new Member();
            TimeSpan left = q.ExpiresOn - DateTime.Now;
            MailBoxThread thread = FindMailBox(readerId, q.InitiatorId, Id(q.Id));
            return new obPostRequest
            {
                Id = Id(q.Id),
                PostRequestId = Id(q.Id),
                UserId = forReader ? Id(readerId) : null,
                InitiatorUserId = asker.Id,
                InitiatorScreenName = asker.ScreenName,
                InitiatorFirstName = asker.FirstName,
                InitiatorLastName = asker.LastName,
                Message = q.Message,
                SubCategoryId = q.SubCategoryId,
                SessionCommMode = q.SessionCommMode,
                CreatedOn = q.CreatedOn,
                CurrentDate = DateTime.Now,
                RequestExpiresOn = q.ExpiresOn,
                RequestExpiryIn = left.TotalDays >= 1 ? ((int)Math.Round(left.TotalDays)).ToString(CultureInfo.InvariantCulture)
                    : left.TotalHours >= 1 ? ((int)left.TotalHours).ToString(CultureInfo.InvariantCulture)
                    : Math.Max(0, (int)left.TotalMinutes).ToString(CultureInfo.InvariantCulture),
                RequestExpiryInUnit = left.TotalDays >= 1 ? "days" : left.TotalHours >= 1 ? "hours" : "min",
                IsRequestReplied = thread != null && thread.Lines.Any(l => l.ByUserId == readerId),
                ReturnStatus = ReturnStatus.SUCCESS
            };
        }
    }
}
