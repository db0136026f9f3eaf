using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// One chat or phone session between an initiator (client) and a contact (expert). The same
    /// object travels to the web API, inside the "@sessd:" / "@invitereq:" SignalR strings and in
    /// the custom data of a push message, always as JSON under the short keys below.
    /// </summary>
    public class SessionRequestObject : BaseModel
    {
        /// <summary>
        /// Ids and names start empty; the durations start at 0, the response at None and the
        /// free-session answer as an empty object.
        /// </summary>
        public SessionRequestObject() : base()
        {
            SessionId = InitiatorUserId = ContactUserId = string.Empty;
            InitiatorScreenName = ContactScreenName = string.Empty;
            SessionRequestResponse = SessionRequestResponseStatus.None;
            FreeSessionWoFunds = new FreeSessionWoFunds();
        }

        [JsonProperty("sid")]
        public string SessionId { get; set; }

        #region Initiator (client)
        [JsonProperty("iuid")]
        public string InitiatorUserId { get; set; }

        [JsonProperty("isn")]
        public string InitiatorScreenName { get; set; }

        [JsonProperty("iimg")]
        public string InitiatorImageUrl { get; set; }

        [JsonProperty("iph")]
        public PhoneOb InitiatorPhone { get; set; }

        [JsonProperty("iiss")]
        public bool InitiatorInSessionStatus { get; set; }
        #endregion

        #region Contact (expert)
        [JsonProperty("cuid")]
        public string ContactUserId { get; set; }

        [JsonProperty("csn")]
        public string ContactScreenName { get; set; }

        [JsonProperty("cimg")]
        public string ContactImageUrl { get; set; }

        [JsonProperty("eimgs")]
        public string ExpertImageUrlSmall { get; set; }

        [JsonProperty("cph")]
        public PhoneOb ContactPhone { get; set; }

        [JsonProperty("cpc")]
        public string ContactPrimaryCurrency { get; set; }

        [JsonProperty("cirtl")]
        public bool ContactUserInviteReqTempLock { get; set; }
        #endregion

        #region Request
        /// <summary>
        /// The user the message is addressed to, and the user who last acted on the object.
        /// </summary>
        [JsonProperty("tuid")]
        public string ToUserId { get; set; }

        [JsonProperty("obid")]
        public string ObjectById { get; set; }

        [JsonProperty("scm")]
        public SessionCommMode SessionCommMode { get; set; }

        [JsonProperty("sct")]
        public SessionChargeType SessionChargeType { get; set; }

        [JsonProperty("spt")]
        public SessionPaidType SessionPaidType { get; set; }

        [JsonProperty("irs")]
        public SessionInviteRequestStatus InviteRequestStatus { get; set; }

        [JsonProperty("srat")]
        public SessionRequestObjectActionType SessionRequestObjectActionType { get; set; }

        [JsonProperty("srr")]
        public SessionRequestResponseStatus SessionRequestResponse { get; set; }

        [JsonProperty("qt")]
        public SessionQueueType QueueType { get; set; }

        [JsonProperty("scid")]
        public string SubCategoryId { get; set; }

        [JsonProperty("itid")]
        public string ItemId { get; set; }

        [JsonProperty("itidt")]
        public ShoppingCartItemIdType ItemIdType { get; set; }

        [JsonProperty("rid")]
        public string RefId { get; set; }

        [JsonProperty("ridt")]
        public ShoppingCartRefIdType? RefIdType { get; set; }

        /// <summary>
        /// The server's answer to ReadFreeSessionWoFundsAllowed.
        /// </summary>
        [JsonProperty("fswf")]
        public FreeSessionWoFunds FreeSessionWoFunds { get; set; }
        #endregion

        #region Fees and balance
        /// <summary>
        /// The expert's rate in the expert's primary currency, and the same rate shown in INR and USD.
        /// </summary>
        [JsonProperty("sf")]
        public decimal SessionFees { get; set; }

        [JsonProperty("sfinr")]
        public decimal SessionFeesINR { get; set; }

        [JsonProperty("sfusd")]
        public decimal SessionFeesUSD { get; set; }

        /// <summary>
        /// What the session finally cost, worked out by the server when the session ends.
        /// </summary>
        [JsonProperty("sfinrf")]
        public decimal SessionFeesINRFinal { get; set; }

        [JsonProperty("sfusdf")]
        public decimal SessionFeesUSDFinal { get; set; }

        [JsonProperty("eeinr")]
        public decimal ExpertEarningsINR { get; set; }

        [JsonProperty("eeusd")]
        public decimal ExpertEarningsUSD { get; set; }

        [JsonProperty("exr")]
        public decimal ExchangeRateUSDToINRSingle { get; set; }

        [JsonProperty("cbinr")]
        public decimal ClientBalanceINRAtSessionStart { get; set; }
        #endregion

        #region Durations (seconds)
        [JsonProperty("pdfd")]
        public int PreDefinedFreeDuration { get; set; }

        [JsonProperty("pdpd")]
        public int PreDefinedPaidDuration { get; set; }

        [JsonProperty("fd")]
        public int FreeDuration { get; set; }

        [JsonProperty("pd")]
        public int PaidDuration { get; set; }

        [JsonProperty("pda")]
        public int PaidDurationAllowed { get; set; }

        /// <summary>
        /// Delay, in seconds written as text, the server waits before ending the session.
        /// </summary>
        [JsonProperty("esrtd")]
        public string EndSessionReqTimeDelay { get; set; }
        #endregion

        #region State
        [JsonProperty("iej")]
        public bool IsExpertJoined { get; set; }

        [JsonProperty("ieh")]
        public bool IsExpertHired { get; set; }

        [JsonProperty("ise")]
        public bool IsSessionEnded { get; set; }

        [JsonProperty("isc")]
        public bool IsSessionClosed { get; set; }

        [JsonProperty("sem")]
        public SessionEndMode SessionEndMode { get; set; }

        /// <summary>
        /// Null until the session is closed in some way.
        /// </summary>
        [JsonProperty("scmd")]
        public SessionCloseMode? SessionCloseMode { get; set; }

        [JsonProperty("semu")]
        public bool SessionExpertMISUpdated { get; set; }
        #endregion
    }
}
