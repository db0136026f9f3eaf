/*
 * Outcome of adding notifications, including the lowest id and the count added.
 */
using System;

namespace MzNotificationsModels
{
    public class obAddNotificationsResult : BaseModel
    {
        public obAddNotificationsResult()
        {
            this.NotificationType = EmailNotificationType.None;
            // -1 marks a count never filled, which differs from zero rows added.
            this.CountAdded = -1;

        }

        public EmailNotificationType NotificationType { get; set; }
        public Int16 EmailPreferenceId { get; set; }

        public NotificationRefType NotificationRefType { get; set; }
  
        public Int64 MinId {get; set; }
        public Int32 CountAdded {get; set; }


    }
}
