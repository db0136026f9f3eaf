using System;

namespace MzNotificationsModels
{
    public class obEmailNotification : BaseModel
    {
        public EmailPreferenceForNotificationType EmailPreferenceForNotificationType;
        public short EmailPreferenceId;

        public obEmailNotification()
        {
            this.EmailPreferenceId = 0;
            this.ToUserId = 0;
            this.RefId = 0;
            this.ToEmailId = this.ToName = string.Empty;


            this.TargetSearchMember = new obSearchMember();

            this.IsUserByApp = false;
            this.IsForceOpenAppStore = false;
            this.RefType = NotificationRefType.None;
            this.EmailNotificationType = EmailNotificationType.None;
            

            this.EmailUnsubscribedStatusOnCreation = EmailUnsubscribedStatus.NotChecked;
            this.EmailSubscribedStatus = EmailSubscribedStatus.None;

            this.SMTP = new obSMTP();

        }
        //Important fields

        //This is for sending unsubscribed mail emails. In that case the user id will 
        //be 0 and email id will be there; 
        //In case of normal email id the opposite will be true
        //This will be populated by database on readback of processed records
        public long ParentNotificationEmailId { get; set; }

        //Very very important:
        //this is for generation unsubscribed link - primarily. But can be used for future
        public string ParentNotificationRandomString { get; set; }




        public Int64 ToUserId { get; set; }
        public string ToEmailId { get; set; }
        public string ToName { get; set; }

        public Boolean IsUserByApp { get; set; }


        public obSearchMember TargetSearchMember { get; set; }



        /// <summary>
        /// Is not part of the database. This is set only during processing for validation
        /// </summary>
        public DateTime? SentOn { get; set; }

        public Boolean IsForceOpenAppStore { get; set; }


        //THESE ARE IMPORTANT FOR MERGING
        //THEY ARE THEREFORE SET
        public Int64 RefId { get; set; }
        public NotificationRefType RefType { get; set; }
        public BroadNotificationTypeEnum BroadNotificationTypeEnum { get; set; }

        public EmailNotificationType EmailNotificationType { get; set; }

        public EmailUnsubscribedStatus EmailUnsubscribedStatusOnCreation { get; set; }

        public EmailSubscribedStatus EmailSubscribedStatus { get; set; }

        public EmailStatusEventType EmailStatusEventType { get; set; }

        public DateTime SendAfter { get; set; }

        public Int16 EmailSettingId { get; set; }


        public obSMTP SMTP { get; set; }
        
    }
}
