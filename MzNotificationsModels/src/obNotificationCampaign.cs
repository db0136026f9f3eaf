/*
 * Campaign record with a name and details, both starting as empty strings.
 */
namespace MzNotificationsModels
{
    public class obNotificationCampaign : BaseModel
    {
        public obNotificationCampaign()
        {
            this.Name = this.Details = string.Empty;
        }

        public string Name { get; set; }
        public string Details { get; set; }

    }
}
