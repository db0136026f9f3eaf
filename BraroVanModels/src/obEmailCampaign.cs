/*
 * Plain data holder for an email campaign. It holds the sender and reply-to names and addresses,
 * the subject, preference ids, and the message body in raw form and with link ids.
 */
namespace BraroVan.Models
{

    public class obEmailCampaign : BaseModel
    {
        public string UserId { get; set; }
        public string FromName { get; set; }
        public string FromEmailAddress { get; set; }
        public string ReplyToName { get; set; }
        public string ReplyToEmailAddress { get; set; }
        public string Subject { get; set; }
        public string EmailPreferenceId { get; set; }
        public string SubEmailPreferenceId { get; set; }
        public string MessageBodyRaw { get; set; }
        public string MessageBodyWithLinkIds { get; set; }
    }
}
