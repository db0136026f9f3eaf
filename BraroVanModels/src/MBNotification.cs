/*
 * Pairs a recipient user id with a mailbox notification, under the JSON keys tuid and noti.
 */
using Newtonsoft.Json;

namespace BraroVan.Models
{
	public class MBNotification
	{
		public MBNotification ()
		{
		}
		
		[JsonProperty("tuid")]
        public string ToUserId { get; set; }

        [JsonProperty("noti")]
        public MailBoxNotification MailBoxNotification { get; set; }
	}
}
