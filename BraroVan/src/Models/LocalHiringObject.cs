namespace BraroVan.Models
{
    /// <summary>
    /// The client's side of hiring the expert in a running session, in seconds of session time.
    /// A value of 0 in ExpertHiringInitiatedOnDuration means no hire request is outstanding; one
    /// older than RetryHiringAfterSeconds is given up so the next tick sends it again.
    /// </summary>
    public class LocalHiringObject
    {
        public LocalHiringObject()
        {
            ExpertHiringInitiatedOnDuration = 0;
            ExpertHiredOnDuration = 0;
            RetryHiringAfterSeconds = 10;
        }

        public int ExpertHiringInitiatedOnDuration { get; set; }

        public int ExpertHiredOnDuration { get; set; }

        public int RetryHiringAfterSeconds { get; set; }
    }
}
