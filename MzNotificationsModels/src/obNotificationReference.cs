/*
 * Pairs a reference id with a reference kind, without BaseModel fields, starting at 0 and
 * NotificationRefType.None.
 */
using System;

namespace MzNotificationsModels
{
    public class obNotificationReference 
    {
        public obNotificationReference()
        {
            this.RefId = 0;
            this.RefType = NotificationRefType.None;

        }

        public Int64 RefId { get; set; }
        public NotificationRefType RefType { get; set; }
    }
}
