namespace BraroVan.Statics
{
    /// <summary>
    /// State of the work the app repeats on a timer, so a run that is still going or already done
    /// is not started again.
    /// </summary>
    public class AppInfoByTimer
    {
        public AppInfoByTimer()
        {
            IsMsngrNUserOnlineStatusForFCMProcessing = false;
            IsMsngrNUserOnlineStatusForFCMProcessed = false;
        }

        public bool IsMsngrNUserOnlineStatusForFCMProcessing { get; set; }

        public bool IsMsngrNUserOnlineStatusForFCMProcessed { get; set; }
    }
}
