/*
 * SMTP settings (host, provider, config set and a server flag) whose strings start empty, unlike
 * the same-named obSMTP fields.
 */
namespace MzNotificationsModels
{
    public class obSmtpInfo : BaseModel
    {
        public obSmtpInfo()
        {
            this.SMTPHost = this.SMTPProvider = this.ConfigSet = string.Empty;
            this.IsEmailServerHmail = false;

        }

        public bool IsEmailServerHmail { get; set; }

        public string SMTPHost { get; set; }
        public string SMTPProvider { get; set; }


        public string ConfigSet { get; set; }

    }
}
