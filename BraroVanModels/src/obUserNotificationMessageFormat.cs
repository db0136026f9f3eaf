/*
 * Holds a message format with its id and the notification type it belongs to; a new instance has
 * empty strings, type None and id 0.
 */
namespace BraroVan.Models
{
    public class obUserNotificationMessageFormat : BaseModel
    {
        #region Public Events
        public obUserNotificationMessageFormat()
        {
            MessageFormatGuid = MessageFormat = string.Empty;
            // UserNotificationType and UserNotificationTypeId are set independently, and nothing
            // here keeps them matching.
            UserNotificationType = UserNotificationType.None;
            UserNotificationTypeId = 0;
        }

        public string MessageFormatGuid { get; set; }
        public string MessageFormat { get; set; }

        public UserNotificationType UserNotificationType { get; set; }

        public short UserNotificationTypeId { get; set; }
        #endregion
    }
}
