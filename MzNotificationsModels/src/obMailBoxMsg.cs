/*
 * Mailbox message with id, text, sender, link and creation time. It does not derive from
 * BaseModel, so CreatedOn here is its own field.
 */
using System;

namespace MzNotificationsModels
{
    public class obMailBoxMsg
    {
        public obMailBoxMsg()
        {
            this.MailBoxId = 0;
            this.Message = this.MessageFrom = this.MessageURL = string.Empty;
        }

        public Int64 MailBoxId { get; set; }
        public string Message { get; set; }
        public string MessageFrom { get; set; }

        public DateTime? CreatedOn { get; set; }

        public string MessageURL { get; set; }
    }
}
