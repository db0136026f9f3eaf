using System;

namespace MzNotificationsModels
{
    /// <summary>
    /// Model for Transaction list for both clients and experts
    /// No database mapping as of now. This is for information
    /// </summary>
    public class obBillingInfo
    {
        public obBillingInfo()
        {

            string _Strempty     = string.Empty;

            this.BillingURL = _Strempty;
        }

        public DateTime? CreditDebitDate { get; set; }
        public Decimal CreditINR { get; set; }
        public Decimal CreditUSD { get; set; }
        public Decimal DebitINR { get; set; }
        public Decimal DebitUSD { get; set; }
       
        public string BillingURL { get; set; }
        public DateTime? CurrentDate { get; set; }
        public Decimal ExpertUnpaidEarningsINR {get; set; }
        


    }
}
