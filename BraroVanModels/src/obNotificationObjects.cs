/*
 * Defines three small payloads: a lone message string, a token paired with a data string, and a
 * data string tagged with a NotificationType. The first two start with empty strings rather than
 * null.
 */
namespace BraroVan.Models
{
	public class FCMNotificationMessageObj
	{
		public FCMNotificationMessageObj()
		{
			message = string.Empty;
		}

		public string message
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Under default naming, the lowercase property names become the JSON keys token and data.
	/// </summary>
	public class FcmNotificationObj
	{
		public FcmNotificationObj()
		{
			token = data = string.Empty;
		}

		public string token
		{
			get;
			set;
		}

		public string data
		{
			get;
			set;
		}
	}

	public class obNotification : BaseModel
    {
        public obNotification()
        {

        }


        public string data
        {
            get;
            set;
        }

        public NotificationType NotificationType
        {
            get;
            set;
        }
    }
}
