/*
 * Pairs a user id and messenger id with an online status.
 */
namespace BraroVan.Models
{
	public class OnlineStatusObject
	{
		public OnlineStatusObject()
		{

		}
		public OnlineStatus OnlineStatus { get; set; }
		public string UserId { get; set; }
        public string MsngrId { get; set; }

    }
}
