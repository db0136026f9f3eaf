/*
 * Describes a notification type: its name and enum, process id and name, email preference id and
 * name, both template paths, and whether the unsubscribe link can be left out.
 */
using System;

namespace MzNotificationsModels
{
    public class obNotificationType : BaseModel
    {
        public obNotificationType()
        {
            this.NotificationType = this.NotificationProcess = this.EmailPreference = this.EmailTemplatePath = this.EmailMainContentTemplatePath = string.Empty;
            // EmailNotificationType is not set here and keeps the enum's zero value.
            this.NotificationProcessId = this.EmailPreferenceId =  0;
            this.IsUnsubscribeLinkNotReqd = false;

        }

        public string NotificationType { get; set; }
        public EmailNotificationType EmailNotificationType { get; set; }

        public short NotificationProcessId { get; set; }
        public string NotificationProcess { get; set; }


        public short EmailPreferenceId {get; set;}
        public string EmailPreference {get; set; }

        public string EmailMainContentTemplatePath { get; set; } 
        public string EmailTemplatePath { get; set; } 



        public Boolean IsUnsubscribeLinkNotReqd {get; set;}





    }

}
