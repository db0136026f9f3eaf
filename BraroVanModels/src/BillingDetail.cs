using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// Used for retrieval of Billing Detail for a session
    /// </summary>
    public class BillingDetail : BaseModel
    {

        /// <summary>
        /// Each session enum starts at None. The DateTime fields (ExpertEnteredOn, ExpertHiredOn,
        /// SessionEndedOn, SessionClosedOn, InviteReqRespOn) are not nullable, so any left unset
        /// read and serialize as DateTime.MinValue. That value has to be ruled out before
        /// subtracting one time from another, or the span will cover centuries. Here "rtid" carries
        /// a raw byte, while the same key is a BillingRefType in BillingAccount and a
        /// CMNotificationRefType in obCMNotification. Each duration and its *Min counterpart, for
        /// example TotalSessionDuration and TotalSessionDurationMin, are separate fields. Nothing
        /// in this class keeps them in step. The same holds for each rate and its free-offer
        /// variant, such as SessionRateINR and SessionRateINRWFr.
        /// </summary>
        public BillingDetail() : base() 
        {
            SessionCommMode = SessionCommMode.None;
            SessionCommType = SessionCommType.None;
            SessionChargeType = SessionChargeType.None;
            SessionChargeTypeDisplay = SessionChargeTypeDisplay.None;
            SessionPaidType = SessionPaidType.None;

            // PromotionOffer starts as a live object, so reading its fields on a fresh detail does
            // not throw. With Json.NET defaults, a payload holding "pmfr": null still replaces it
            // with null. A non-null "pmfr" object is filled into this existing instance. obOffer
            // is marked Obsolete.
            PromotionOffer = new obOffer();
        }

        /// <summary>
        /// Reference Id For session. No reference for call. Bookmarks and other sources will be stored later.
        /// </summary>
        [JsonProperty(PropertyName = "rid")]
        public string RefId { get; set; }
        /// <summary>
        /// Reference Type Id Call, Session, chat, ItemOrder, bookmarks etc.
        /// </summary>
        [JsonProperty(PropertyName = "rtid")]
        public byte RefTypeId { get; set; }
        /// <summary>
        /// For Whomsoever billing account this is being enabled for. 
        /// </summary>
        [JsonProperty(PropertyName = "uid")]
        public string UserId { get; set; }
        /// <summary>
        /// Initiator User Id
        /// </summary>
        [JsonProperty(PropertyName = "iuid")]
        public string InitiatorUserId { get; set; }
        /// <summary>
        /// Contact User Id
        /// </summary>
        [JsonProperty(PropertyName = "cuid")]
        public string ContactUserId { get; set; }
        /// <summary>
        /// Initiator Screen Name
        /// </summary>
        [JsonProperty(PropertyName = "isnm")]
        public string InitiatorScreenName { get; set; }
        /// <summary>
        /// Contact Screen Name
        /// </summary>
        [JsonProperty(PropertyName = "csnm")]
        public string ContactScreenName { get; set; }

        /// <summary>
        /// SessionCommMode
        /// </summary>
        [JsonProperty(PropertyName = "comm_mode")]
        public SessionCommMode SessionCommMode { get; set; }

        /// <summary>
        /// SessionCommType
        /// </summary>
        [JsonProperty(PropertyName = "comm_type")]
        public SessionCommType SessionCommType { get; set; }

        /// <summary>
        /// SessionChargeType
        /// </summary>
        [JsonProperty(PropertyName = "charge_type")]
        public SessionChargeType SessionChargeType { get; set; }
        /// <summary>
        /// SessionChargeTypeDisplay
        /// </summary>
        [JsonProperty(PropertyName = "charge_type_display")]
        public SessionChargeTypeDisplay SessionChargeTypeDisplay { get; set; }
        /// <summary>
        /// Paid or free session
        /// </summary>
        [JsonProperty(PropertyName = "paid_type")]
        public SessionPaidType SessionPaidType { get; set; }
        /// <summary>
        /// ExchangeRateUSDToINRSingle
        /// </summary>
        [JsonProperty(PropertyName = "xui_s")]
        public Decimal ExchangeRateUSDToINRSingle { get; set; }
        /// <summary>
        /// SessionRateINR
        /// </summary>
        [JsonProperty(PropertyName = "ssrt_inr")]
        public Decimal SessionRateINR { get; set; }
        /// <summary>
        /// SessionRateUSD
        /// </summary>
        [JsonProperty(PropertyName = "ssrt_usd")]
        public Decimal SessionRateUSD { get; set; }
       /// <summary>
       /// SessionRateInINR with Free Offer discount applied
       /// </summary>
        [JsonProperty(PropertyName = "sess_rate_inr_fr")]
        public Decimal SessionRateINRWFr { get; set; }
        /// <summary>
        /// SessionRateUSD with Free offer discount applied
        /// </summary>
        [JsonProperty(PropertyName = "sess_rate_usd_fr")]
        public Decimal SessionRateUSDWFr { get; set; }

        /// <summary>
        /// offer which is being provided to the user
        /// </summary>
        [JsonProperty(PropertyName = "pmfr")]
        public obOffer PromotionOffer { get; set; }

        /// <summary>
        /// SessionChargesINR
        /// </summary>
        [JsonProperty(PropertyName = "ssc_inr")]
        public decimal SessionChargesINR { get; set; }
        /// <summary>
        /// SessionChargesUSD
        /// </summary>
        [JsonProperty(PropertyName = "ssc_usd")]
        public decimal SessionChargesUSD { get; set; }
        /// <summary>
        /// ExpertEarningsINR
        /// </summary>
        [JsonProperty(PropertyName = "eearn_inr")]
        public decimal ExpertEarningsINR { get; set; }
        /// <summary>
        /// ExpertEarningsUSD
        /// </summary>
        [JsonProperty(PropertyName = "eearn_usd")]
        public decimal ExpertEarningsUSD { get; set; }
        /// <summary>
        /// PreDefinedFreeDuration
        /// </summary>
        [JsonProperty(PropertyName = "pre_fdur")]
        public int PreDefinedFreeDuration { get; set; }
        /// <summary>
        /// PreDefinedPaidDuration
        /// </summary>
        [JsonProperty(PropertyName = "pre_pdur")]
        public int PreDefinedPaidDuration { get; set; }
        /// <summary>
        /// PaidDurationAllowed
        /// </summary>
        [JsonProperty(PropertyName = "p_dura")]
        public int PaidDurationAllowed { get; set; }
        /// <summary>
        /// PaidDuration
        /// </summary>
        [JsonProperty(PropertyName = "p_dur")]
        public int PaidDuration { get; set; }
        
        /// <summary>
        /// Paid Duration in minutes
        /// </summary>
        [JsonProperty(PropertyName = "p_durm")]
        public int PaidDurationMin { get; set; }

        /// <summary>
        /// FreeDuration
        /// </summary>
        [JsonProperty(PropertyName = "f_dur")]
        public int FreeDuration { get; set; }
        /// <summary>
        /// ExtensionFreeDuration
        /// </summary>
        [JsonProperty(PropertyName = "e_dur")]
        public int ExtensionFreeDuration { get; set; }
        /// <summary>
        /// Total duration
        /// </summary>
        [JsonProperty(PropertyName = "t_dur")]
        public int TotalSessionDuration { get; set; }
        /// <summary>
        /// Total Session Duration in minute
        /// </summary>
        [JsonProperty(PropertyName = "t_durm")]
        public int TotalSessionDurationMin { get; set; }

        /// <summary>
        /// ExpertImageUrlSmall
        /// </summary>
        [JsonProperty(PropertyName = "ius")]
        public string ExpertImageUrlSmall { get; set; }
        /// <summary>
        /// Expert Entered On
        /// </summary>
        [JsonProperty(PropertyName = "eeon")]
        public DateTime ExpertEnteredOn { get; set; }

        /// <summary>
        /// Expert Hired On
        /// </summary>
        [JsonProperty(PropertyName = "ehon")]
        public DateTime ExpertHiredOn { get; set; }

        /// <summary>
        /// Session Ended On
        /// </summary>
        [JsonProperty(PropertyName = "seon")]
        public DateTime SessionEndedOn { get; set; }

        /// <summary>
        /// Session Closed On
        /// </summary>
        [JsonProperty(PropertyName = "sco")]
        public DateTime SessionClosedOn { get; set; }

        /// <summary>
        /// Invite Respond On
        /// </summary>
        [JsonProperty(PropertyName = "irron")]
        public DateTime InviteReqRespOn { get; set; }
    }
}
