namespace BraroVan.Models
{
    /// <summary>
    /// Which live buttons an expert card shows, as worked out by ExpertFunctions from the expert's
    /// online status. Both start hidden.
    /// </summary>
    public class ExpertOnlineStatusDisplayLocal
    {
        public ExpertOnlineStatusDisplayLocal()
        {
            showChatButton = false;
            showPhoneButton = false;
        }

        public bool showChatButton { get; set; }

        public bool showPhoneButton { get; set; }
    }
}
