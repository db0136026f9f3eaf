using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// One credit or debit entry. Its "dt" key holds DebitType, while in obMemberRegistrations "dt"
    /// holds a date, so keys are unique only within each class. CreditDebitDate is not nullable, so
    /// if it is never set it reads as DateTime.MinValue.
    /// </summary>
    public class BillingAccount : BaseModel
    {
        public BillingAccount() : base()
        {
            // These three strings start empty rather than null, so a fresh entry serializes them
            // as "". Amount stays text and must be parsed before any arithmetic.
            Currency = Amount = AccountType = string.Empty;
            // Only the current RefType, DebitType and CreditType are set. The Obsolete RefTypeId,
            // DebitTypeId and CreditTypeId keep their default values and travel under their own
            // keys (rtid, dtid, ctid).
            RefType = BillingRefType.None;
            DebitType = DebitType.None;
            CreditType = CreditType.None;
            // Explicit false, the same as the bool default.
            ExcludeRunningSession = false;            
        }

        /// <summary>
        /// Credit and DebitDate Updation
        /// </summary>
        [JsonProperty(PropertyName = "cddt")]
        public DateTime CreditDebitDate { get; set; }
        /// <summary>
        /// AccountId
        /// </summary>
        [JsonProperty(PropertyName = "acid")]
        public long AccountId { get; set; }
        /// <summary>
        /// STORAGE FIELD: Id for related with main account
        /// </summary>
        [JsonProperty(PropertyName = "uid")]
        public long UserId { get; set; }
        /// <summary>
        /// Main Account or Live/Talk/Chat Account
        /// </summary>
        [JsonProperty(PropertyName = "act")]
        public string AccountType { get; set; }
        /// <summary>
        /// Currency
        /// </summary>
        [JsonProperty(PropertyName = "curr")]
        public string Currency { get; set; }
        /// <summary>
        /// Amount for the transaction
        /// </summary>
        [JsonProperty(PropertyName = "amt")]
        public string Amount { get; set; }
        /// <summary>
        /// The exchange rate is a double while every amount below is decimal. Combining them needs
        /// an explicit cast.
        /// </summary>
        [JsonProperty(PropertyName = "exrate")]
        public double ExchangeRateUSD { get; set; }
        /// <summary>
        /// CreditTypeId
        /// </summary>
        [Obsolete("This property will soon be deprecated. commented on 22022020"), JsonProperty(PropertyName = "ctid")]
        public CreditType CreditTypeId { get; set; }
        /// <summary>
        /// DebitTypeId
        /// </summary>
        [Obsolete("This property will soon be deprecated. commented on 22022020"), JsonProperty(PropertyName = "dtid")]
        public DebitType DebitTypeId { get; set; }

        /// <summary>
        /// CreditType
        /// </summary>
        [JsonProperty(PropertyName = "ct")]
        public CreditType CreditType { get; set; }
        /// <summary>
        /// DebitType
        /// </summary>
        [JsonProperty(PropertyName = "dt")]
        public DebitType DebitType { get; set; }
        /// <summary>
        /// displayable msg
        /// </summary>
        [JsonProperty(PropertyName = "cdtd")]
        public String CreditDebitTypeDisplay {get; set;}
        /// <summary>
        /// INR and USD figures sit side by side. IsCredit tells which pair, credit or debit,
        /// describes this entry.
        /// </summary>
        [JsonProperty(PropertyName = "cinr")]
        public Decimal CreditINR { get; set; }
        [JsonProperty(PropertyName = "cusd")]
        public Decimal CreditUSD { get; set; }
        [JsonProperty(PropertyName = "dinr")]
        public Decimal DebitINR { get; set; }
        [JsonProperty(PropertyName = "dusd")]
        public Decimal DebitUSD { get; set; }
        /// <summary>
        /// Is Tranasction Credit or Debit
        /// </summary>
        [JsonProperty(PropertyName = "ic")]
        public bool IsCredit{ get; set; }
        /// <summary>
        /// BalanceAfterTransactionINR
        /// </summary>
        [JsonProperty(PropertyName = "batinr")]
        public Decimal BalanceAfterTransINR { get; set; }
        /// <summary>
        /// BalanceAfterTransactionUSD
        /// </summary>
        [JsonProperty(PropertyName = "batusd")]
        public Decimal BalanceAfterTransUSD { get; set; }
        /// <summary>
        /// Expert Screen Name
        /// </summary>
        [JsonProperty(PropertyName = "esnm")]
        public string EScreenName { get; set; }
        /// <summary>
        /// Client Screen Name
        /// </summary>
        [JsonProperty(PropertyName = "csnm")]
        public string CScreenName { get; set; }
        /// <summary>
        /// Soruce Id for the credit/debit
        /// </summary>
        [JsonProperty(PropertyName = "rid")]
        public string RefId { get; set; }
        /// <summary>
        /// Reference Type Id 
        /// </summary>
        [Obsolete("This property will soon be deprecated. commented on 22022020"), JsonProperty(PropertyName = "rtid")]
        public BillingRefType RefTypeId { get; set; }
        /// <summary>
        /// Reference Type
        /// </summary>
        [JsonProperty(PropertyName = "rt")]
        public BillingRefType RefType { get; set; }
        /// <summary>
        /// To exclude running session or not
        /// </summary>
        [JsonProperty(PropertyName = "ers")]
        public bool ExcludeRunningSession { get; set; }
    }
}
