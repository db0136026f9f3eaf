/*
 * Carries one user's billing balances: the client balance in INR and USD under short JSON keys,
 * expert earnings, a USD-to-INR rate, DollarLoad and a nested FetchBillingInfo, plus the id,
 * status and messenger fields inherited from BaseModel.
 */
using System;
using System.Linq;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    public class BillingAccountInfo : BaseModel
    {
        public BillingAccountInfo() : base()
        {            
            // new Decimal() is 0m; only earnings and the INR balance are set explicitly here, but
            // the other decimal properties also start at zero by default, so every amount reads 0
            // until filled.
            decimal zero = new Decimal();
            this.ExpertEarnings = zero;
            this.ClientBalanceINR = zero;
        }

        /// <summary>
        /// UserId called from
        /// </summary>
        [JsonProperty(PropertyName = "uid")]
        public string UserId { get; set; }
        /// <summary>
        /// ClientBalanceInINR
        /// </summary>
        [JsonProperty(PropertyName = "cbinr")]
        public Decimal ClientBalanceINR { get; set; }
        /// <summary>
        /// ClientBalanceInUSD
        /// </summary>
        [JsonProperty(PropertyName = "cbusd")]
        public Decimal ClientBalanceUSD { get; set; }
        /// <summary>
        /// Expert Earnings.
        /// </summary>
        public Decimal ExpertEarnings { get; set; }
        /// <summary>
        /// ExchangeRateUSDToINR
        /// </summary>
        public Decimal ExchangeRateUSDToINR { get; set; }
        /// <summary>
        /// DollarLoad
        /// </summary>
        public Decimal DollarLoad { get; set; }

        /// <summary>
        /// FetchBillingInfo
        /// </summary>
        public FetchBillingInfo FetchBillingInfo { get; set; }
    }
}
