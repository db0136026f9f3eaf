/*
 * Pairs a display name with an email address. obEmailSetting uses it for sender and reply-to.
 */
namespace MzNotificationsModels
{
    public class obEmailMaster : BaseModel
    {
        public obEmailMaster()
        {
            this.DisplayName = this.EmailAddress = string.Empty;
        }

        public string DisplayName { get; set; }
        public string EmailAddress { get; set; }

    }
}
