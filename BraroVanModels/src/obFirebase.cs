/*
 * Carries a Firebase messaging token together with the user, device and messenger it belongs to,
 * plus status fields set by the provider and by the app, all under short JSON keys.
 */
using Newtonsoft.Json;

namespace BraroVan.Models
{
	public class obFirebase : BaseModel
    {
        /// <summary>
        /// New instances start with FCM as the provider and None for the update type, delivery and
        /// token status fields; UserOnlineStatusUpdateType and FirebaseAction are not set here, so
        /// they keep their enum's zero value.
        /// </summary>
        public obFirebase()
        {
            this.TokenProvider = TokenProvider.FCM;
            this.MsngrFCMInfoUpdateType = MsngrFCMInfoUpdateType.None;
            this.FCMSentToAppRchd = FCMSentToAppRchd.None;
            this.TokenStatusByProvider = TokenStatusByProvider.None;
            this.TokenUpdatedByApp = TokenUpdatedByApp.None;
        }

        /// <summary>
        /// Ids here are long, unlike the string user ids on the mailbox models; UserIdByApp and
        /// MsngrIdByApp are kept as separate fields from these.
        /// </summary>
        [JsonProperty("uid")]
        public long UserId { get; set; }
        [JsonProperty("ft")]
        public string FirebaseToken { get; set; }
        [JsonProperty("tct")]
        public long TokenCreationTime { get; set; }
        [JsonProperty("dvid")]
        public string DeviceId { get; set; }
        [JsonProperty("msngrid")]
        public long MsngrId { get; set; }

        [JsonProperty("tkp")]
        public TokenProvider TokenProvider { get; set; }

        [JsonProperty("msfiut")]
        public MsngrFCMInfoUpdateType  MsngrFCMInfoUpdateType { get; set; }


        [JsonProperty("fstar")]
        public FCMSentToAppRchd FCMSentToAppRchd { get; set; }

        [JsonProperty("tsbpr")]
        public TokenStatusByProvider TokenStatusByProvider { get; set; }

        [JsonProperty("tkecbp")]
        public string TokenErrorCodeByProvider { get; set; }

        [JsonProperty("tkuba")]
        public TokenUpdatedByApp TokenUpdatedByApp { get; set; }

        [JsonProperty("uidba")]
        public long UserIdByApp { get; set; }

        [JsonProperty("msngridba")]
        public long MsngrIdByApp { get; set; }

        [JsonProperty("nid")]
        public long NotificationId { get; set; }
        [JsonProperty("nguid")]
        public long NotificationGuid { get; set; }

        /// <summary>
        /// These two flags sit alongside the FCMSentToAppRchd enum and are set independently of it.
        /// </summary>
        [JsonProperty("ifsar")]
        public bool IsFCMSentToAppRchd { get; set; }
        [JsonProperty("ifsak")]
        public bool IsFCMSentToAppOK { get; set; }
        [JsonProperty("uosut")]
        public UserOnlineStatusUpdateType UserOnlineStatusUpdateType { get; set; }
        [JsonProperty("fact")]
        public FirebaseAction FirebaseAction { get; set; }
    }
}
