/*
 * Carries one email notification through processing: recipient, sender and template paths, subject
 * and body texts, reference and status values, and SMTP details. It also holds extra content
 * blocks: post request, experts, contents, order, items, billing, cart, session and mailbox
 * message. The constructor fills most strings with empty values and creates every nested object
 * and list, so a new instance can be filled field by field. It also keeps parent and child ids and
 * the child creation time.
 */
using System;
using System.Collections.Generic;

namespace MzNotificationsModels
{
    public class obNotificationEmail : BaseModel
    {
        /// <summary>
        /// These two members are public fields rather than properties, unlike the rest of the
        /// class.
        /// </summary>
        public EmailPreferenceForNotificationType EmailPreferenceForNotificationType;
        public short EmailPreferenceId;

        public obNotificationEmail()
        {
            this.EmailPreferenceId = 0;
            this.ToUserId = 0;
            this.RefId = 0;
            // PunchLine, PunchPara, FromImageURL, EventLink, ParentNotificationRandomString and
            // both body strings are not set here and stay null.
            this.ToEmailId = this.ToName = this.Subject = this.Message = this.FromName = this.EmailTemplatePath = this.EmailMainContentTemplatePath = string.Empty;
            this.MailBodyHiddenDesc = "";

            this.IsUserByApp = false;
            this.IsForceOpenAppStore = false;
            this.TargetSearchMember = new obSearchMember();
            // Defaults to true here, while obAddNotification leaves the same flag false.
            this.UseSameRefIdForAllUsers = true;

            this.RefType = NotificationRefType.None;
            this.EmailNotificationType = EmailNotificationType.None;

            this.EmailUnsubscribedStatusOnCreation = EmailUnsubscribedStatus.NotChecked;
            this.EmailSubscribedStatus = EmailSubscribedStatus.None;

            this.SMTP = new obSMTP();

            this.PostRequest = new obPostRequest();
            this.MailBoxMsg = new obMailBoxMsg();

            this.Experts = new List<obExpert>();
            this.Contents = new List<obContent>();
            this.Items = new List<obItem>();

            // Order gets a fresh obOrder, whose Items list is null while its single Item exists.
            this.Order = new obOrder();
            this.obBillingInfo = new obBillingInfo();
            this.obCartInfo = new obCartInfo();
            this.obSessionInfo = new obSessionInfo();
        }

        public long ParentNotificationEmailId { get; set; }

        public string ParentNotificationRandomString { get; set; }


        public Int64 ToUserId { get; set; }
        public string ToEmailId { get; set; }
        public string ToName { get; set; }

        public Boolean IsUserByApp { get; set; }

        public string MailBodyHiddenDesc { get; set; }

        public obSearchMember TargetSearchMember { get; set; }

        public DateTime? SentOn { get; set; }

        public string FromName { get; set; }
        public string FromImageURL { get; set; }

        public Boolean IsForceOpenAppStore { get; set; }
        public string EmailTemplatePath { get; set; }
        public string EmailMainContentTemplatePath { get; set; }

        public string Message { get; set; }
        public string Subject { get; set; }
        public string PunchLine { get; set; }
        public string PunchPara { get; set; }

        public string strHtmlBody { get; set; }
        public string strTextBody { get; set; }

        public string EventLink { get; set; }


        public Boolean UseSameRefIdForAllUsers { get; set; }

        public Int64 RefId { get; set; }
        public NotificationRefType RefType { get; set; }
        public BroadNotificationTypeEnum BroadNotificationTypeEnum { get; set; }

        public EmailNotificationType EmailNotificationType { get; set; }

        public EmailUnsubscribedStatus EmailUnsubscribedStatusOnCreation { get; set; }

        public EmailSubscribedStatus EmailSubscribedStatus { get; set; }

        public EmailStatusEventType EmailStatusEventType { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue rather than null, unlike
        /// SentOn.
        /// </summary>
        public DateTime SendAfter { get; set; }

        public Int16 EmailSettingId { get; set; }


        /// <summary>
        /// Uses obSMTP, whose sender strings start empty, not the obSmtpInfo that obEmailSetting
        /// holds.
        /// </summary>
        public obSMTP SMTP { get; set; }


        public obPostRequest PostRequest { get; set; }

        public List<obExpert> Experts { get; set; }

        public List<obContent> Contents { get; set; }

        public obOrder Order { get; set; }
        public List<obItem> Items { get; set; }

        public obBillingInfo obBillingInfo { get; set; }

        public obCartInfo obCartInfo { get; set; }

        public obSessionInfo obSessionInfo { get; set; }

        public obMailBoxMsg MailBoxMsg { get; set; }

        public Int64 ChildNotificationEmailId { get; set; }
        /// <summary>
        /// Both child fields are non-nullable and read 0 and DateTime.MinValue until assigned.
        /// </summary>
        public DateTime ChildCreatedOn { get; set; }
    }
}
