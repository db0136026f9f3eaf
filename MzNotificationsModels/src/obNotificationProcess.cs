/*
 * Named notification process with a parent process name and a byte ParentId, which limits parent
 * ids to 0–255.
 */
namespace MzNotificationsModels
{
    public class obNotificationProcess : BaseModel
    {
        public obNotificationProcess()
        {
            this.ParentId = 0;
            this.NotificationProcess = this.ParentNotificationProcess = string.Empty;
        }

        public string NotificationProcess { get; set; }

        public string ParentNotificationProcess { get; set; }

        public byte ParentId { get; set; }
    }
}
