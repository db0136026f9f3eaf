/*
 * Holds session data with no logic; the constructor empties the id, screen name, chat type and
 * message, and clears the status and funds flag.
 */
namespace BraroVan.Models
{
    public class MySessionObject : BaseModel
	{
        public MySessionObject()
        {
            ExpertUserId = EScreenName = string.Empty;
            IsReqdFundsAvailable = false;
            MySessionChatType = string.Empty;
            ReturnStatus = 0;
            ReturnMessage = string.Empty;
        }
        public string ExpertUserId { get; set; }
        public string EScreenName { get; set; }
        /// <summary>
        /// MySessionCommMode and ConsultationTime are not set by the constructor, so they start
        /// null.
        /// </summary>
        public string MySessionCommMode { get; set; }
        public string MySessionChatType { get; set; }
        public bool IsReqdFundsAvailable { get; set; }
        public int ReturnStatus { get; set; }
        public string ReturnMessage { get; set; }
        public string ConsultationTime { get; set; }
    }
}
