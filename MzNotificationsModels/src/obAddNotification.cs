/*
 * Request to add notifications, grouping recipient, campaign, target member search, notification
 * type, email setting, reference, send rate and comm mode. The constructor creates every nested
 * object, so callers can set nested fields without null checks.
 */
using System;

namespace MzNotificationsModels
{
    public class obAddNotification : BaseModel
    {
        public obAddNotification()
        {
            this.RowsToBeDone = 0;
            this.NotificationCommMode = NotificationCommMode.None;
            
            this.ToMember = new obMember();
            this.NotificationCampaign = new obNotificationCampaign();
            this.TargetSearchMember = new obSearchMember();
            this.SendSpeedInfo = new obSendSpeedInfo();
            this.NotificationType = new obNotificationType();
            this.EmailSetting = new obEmailSetting();
            this.NotificationReference = new obNotificationReference();

        }

        public obMember ToMember { get; set; }

        public obNotificationCampaign NotificationCampaign { get; set; }

        public obSearchMember TargetSearchMember { get; set; }

        public obNotificationType NotificationType { get; set; }

        public obEmailSetting EmailSetting { get; set; }

        public obNotificationReference NotificationReference { get; set; }

        public int RowsToBeDone { get; set; }

        public NotificationCommMode NotificationCommMode { get; set; }
        public obSendSpeedInfo SendSpeedInfo { get; set; }


        /// <summary>
        /// Left at false here, while obNotificationEmail starts the same flag as true.
        /// </summary>
        public Boolean UseSameRefIdForAllUsers {get; set;}



    }
}
