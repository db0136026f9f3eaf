/*
 * Groups the notification type, sender, reply-to, bounce structure and SMTP info that make up one
 * email setting. The constructor creates every nested object.
 */
namespace MzNotificationsModels
{
    public class obEmailSetting : BaseModel
    {
        public obEmailSetting()
        {
            this.EmailNotificationType = new obEmailNotificationType();
            this.FromEmail = new obEmailMaster();
            this.ReplyToEmail = new obEmailMaster();
            this.SMTP = new obSmtpInfo();

            this.BounceToEmailStructure = string.Empty;
            // A new setting starts disabled until IsEnabled is set.
            this.IsEnabled = false;

        }


        public obEmailNotificationType EmailNotificationType { get; set; }


        public obEmailMaster FromEmail { get; set; }

        public obEmailMaster ReplyToEmail { get; set; }

        public string BounceToEmailStructure { get; set; }

        public obSmtpInfo SMTP { get; set; }



        public bool IsEnabled { get; set; }
        
    }
}
