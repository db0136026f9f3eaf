using System;

namespace MzNotificationsModels
{
    public class obSMTP : BaseModel
    {
        public obSMTP()
        {
            this.FromName = this.FromEmailAddress = string.Empty;
        }

        public string FromName { get; set; }

        public string FromEmailAddress { get; set; }


        public string ReplyToName { get; set; }

        public string ReplyToEmailAddress { get; set; }

        public string BounceToEmailAddress { get; set; }

        public string BounceToEmailStructure { get; set; }

        /// <summary>
        /// Is Not part of Database
        /// The same is obtained from NotificationType
        /// </summary>
        public Boolean IsEmailServerHmail { get; set; }

        /// <summary>
        /// Is Not part of Database
        /// The same is obtained from NotificationType
        /// </summary>
        public string SMTPHost { get; set; }

        /// <summary>
        /// Is Not part of Database
        /// The same is obtained from NotificationType
        /// </summary>
        public string SMTPProvider { get; set; }

        /// <summary>
        /// Is Not part of Database
        /// The same is obtained from NotificationType
        /// </summary>
        public string ConfigSet { get; set; } //Will be different for each transactional type of email

    }
}
