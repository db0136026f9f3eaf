namespace BraroVan.Models
{
    /// <summary>
    /// Ending a session whose paid time ran out, in seconds of session time. A value of 0 in
    /// SessionEndInitiatedOnDuration means no end is in flight; one older than
    /// RetrySessionEndAfterSec is given up so the end is tried again.
    /// </summary>
    public class LocalEndingObject
    {
        public LocalEndingObject()
        {
            SessionEndInitiatedOnDuration = 0;
            RetrySessionEndAfterSec = 10;
        }

        public int SessionEndInitiatedOnDuration { get; set; }

        public int RetrySessionEndAfterSec { get; set; }
    }
}
