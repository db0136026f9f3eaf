/*
 * One SMS notification: recipient, reference, send time, subscription status, message, sender
 * header, template id and content, short link and token, item and landing link. The constructor
 * creates the recipient, item and landing objects.
 */
using System;

namespace MzNotificationsModels
{
    public class obSMSNotification : BaseModel
    {
        public obSMSNotification()
        {
            this.ToMember = new obMember();


            //NOT NULL IN DATABASE
            this.EmailNotificationType = EmailNotificationType.None;
            this.RefId  = 0;
            this.RefType = NotificationRefType.None;
            this.Message = string.Empty;
            this.DLTHeader = DLTHeader.None;
            this.DLTTemplateId = 0;

            this.SMSItem = new obSMSItem();
            this.LandingURL = new obLandingURL();

        }

        /// <summary>
        /// RandomString, SendAfter, DLTTemplateContent, ShortURL and ShortURLToken are not set by
        /// the constructor and stay null.
        /// </summary>
        public string RandomString { get; set; }
        public obMember ToMember {get; set;}

        public EmailNotificationType EmailNotificationType {get; set;}

        public Int64 RefId {get; set;}
        public NotificationRefType RefType {get; set;}

        public DateTime? SendAfter { get; set; }

        public SMSSubscribedStatus SMSSubscribedStatus { get; set; }

        public string Message {get; set;}

        public DLTHeader DLTHeader {get; set;}
        /// <summary>
        /// Int64 matches the long base of DLTTemplate, so its values fit here.
        /// </summary>
        public Int64 DLTTemplateId {get; set;}

        public string DLTTemplateContent {get; set;}

        public string ShortURL {get; set;}
        public string ShortURLToken {get; set;}

        public obSMSItem SMSItem {get; set; }

        public obLandingURL LandingURL {get; set;}



    }
}
