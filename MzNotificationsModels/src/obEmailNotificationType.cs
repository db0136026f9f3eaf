/*
 * Older notification-type model, marked obsolete in favour of obNotificationType yet still held by
 * obEmailSetting.
 */
namespace MzNotificationsModels
{
    [System.Obsolete("Start using obNotificationType")]
    public class obEmailNotificationType : BaseModel
    {
        public obEmailNotificationType()
        {
            this.EmailNotificationType = EmailNotificationType.None;
        }

        public string EmailNotificationTypeName {get; set;}
        public EmailNotificationType EmailNotificationType {get; set;}


    }
}
