/*
 * Plain data holder with no behaviour. It holds string ids for a user, an email campaign, mailing
 * lists and email preferences, plus an integer pair RangeFrom and RangeTo.
 */
namespace BraroVan.Models
{

    public class obEDMRecipients : BaseModel
    {
        public string UserId { get; set; }
        public string EmailCampaignId { get; set; }
        public string MailingListIds { get; set; }
        public string EmailPreferenceId { get; set; }
        public string SubEmailPreferenceId { get; set; }
        public int RangeFrom { get; set; }
        public int RangeTo { get; set; }
        public string MzUserId { get; set; }
        public string MemberId { get; set; }
        public string UserType { get; set; }
    }
}
