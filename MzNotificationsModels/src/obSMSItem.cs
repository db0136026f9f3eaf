/*
 * Item reference for SMS text. It has no constructor, so its strings start null.
 */
using System;

namespace MzNotificationsModels
{
    public class obSMSItem
    {
        public Int64 ItemId {get; set; }
        public string ItemName { get; set; }
        public string ItemURL {get; set; }
        public string SMSDescription { get; set; }

    }
}
