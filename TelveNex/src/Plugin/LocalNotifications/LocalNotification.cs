/*
 * Plain settable data for a local notification, with no validation of any field.
 */
using System;

namespace Plugin.LocalNotifications
{
    public class LocalNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Body { get; set; }
        public int Id { get; set; }
        public int IconId { get; set; }
        public DateTime NotifyTime { get; set; }
    }
}
