/*
 * Session details with id, date, comm mode, billing links and current date. Only the two billing
 * links start empty; the rest are null or default.
 */
using System;

namespace MzNotificationsModels
{
    public class obSessionInfo
    {
        public obSessionInfo()
        {
            this.ClientBillingURL = this.ClientBillingSummaryURL = string.Empty;
        }

        public string SessionId { get; set; }
        public DateTime? SessionDate { get; set; }

        public SessionCommMode SessionCommMode { get; set; }

        public string ClientBillingURL { get; set; }
        public string ClientBillingSummaryURL { get; set; }
        public DateTime? CurrentDate { get; set; }
    }
}
