using System;
using System.Linq;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// Push-notification record. Most ids here are long, while BaseModel's MessengerId is a string.
    /// UserId is a long here but a string in BillingDetail. "rtid" holds a CMNotificationRefType
    /// here, a different type from the same key in BillingAccount and BillingDetail. CustomCMData
    /// carries JSON as text, so it travels escaped inside the outer payload and must be parsed
    /// again separately, guided by CustomCMDataType.
    /// </summary>
    public class obCMNotification : BaseModel
    {

        public obCMNotification() : base()
        {
            // TokenProvider and the receive action start at None. TokenStatusByProvider,
            // CustomCMDataType and RefType are left at their default enum values, and
            // CMSentToAppRchd starts false.
            TokenProvider = TokenProvider.None;
            CMNotificationReceiveAction = CMNotificationReceiveAction.None;
        }
        
        /// <summary>
        /// MessengerToken Id
        /// </summary>
        [JsonProperty(PropertyName = "mtid")]
        public long MsngrTokenId { get; set; }

        /// <summary>
        /// alleVia Id associated with the Messenger token
        /// </summary>
        [JsonProperty(PropertyName = "uid")]
        public long UserId { get; set; }

        /// <summary>
        /// Id by the bee messenger provider 
        /// </summary>
        [JsonProperty(PropertyName = "mid")]
        public long MsngrId { get; set; }

        /// <summary>
        /// UserId by the device
        /// </summary>
        [JsonProperty(PropertyName = "uidba")]
        public long UserIdByApp { get; set; }
        
        /// <summary>
        /// Device generated TokenId
        /// </summary>
        [JsonProperty(PropertyName = "midba")]
        public long MsngrIdByApp { get; set; }

        /// <summary>
        /// Guid Id 
        /// </summary>
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }

        /// <summary>
        /// Token that is passed from mobile
        /// </summary>
        [JsonProperty(PropertyName = "tkn")]
        public string Token { get; set; }

        /// <summary>
        /// Toke provider 
        /// </summary>
        [JsonProperty(PropertyName = "tkp")]
        public TokenProvider TokenProvider { get; set; }

        /// <summary>
        /// Status by the token provider to validate the token
        /// </summary>
        [JsonProperty(PropertyName = "tsbp")]
        public TokenStatusByProvider TokenStatusByProvider { get; set; }

        /// <summary>
        /// Error message received from the messenger gateway
        /// </summary>
        [JsonProperty(PropertyName = "ebyp")]
        public string ErrorCodeByProvider { get; set; }

        /// <summary>
        /// Response received from the messenger gateway
        /// </summary>
        [JsonProperty(PropertyName = "rbyp")]
        public string ResponseByProvider { get; set; } //longtext

        /// <summary>
        /// External code (bbWinService, bbAndroidFunc or bbFunc) has to check, if the notification has already been sent. Enables Debugging purposes
        /// </summary>
        [JsonProperty(PropertyName = "stcd")]
        public string StatusCode { get; set; }

        /// <summary>
        /// check the notification sent to the app confirmation received
        /// </summary>
        [JsonProperty(PropertyName = "cstra")]
        public bool CMSentToAppRchd { get; set; }

        /// <summary>
        /// Data sent has this data type
        /// </summary>
        [JsonProperty(PropertyName = "ccdt")]
        public CustomCMDataType CustomCMDataType { get; set; }

        /// <summary>
        /// Data is json data.
        /// </summary>
        [JsonProperty(PropertyName = "ccd")]
        public string CustomCMData { get; set; } // longtext

        /// <summary>
        /// RefId on which notification is send
        /// </summary>
        [JsonProperty(PropertyName = "rid")]
        public long RefId { get; set; }

        /// <summary>
        /// RefType , as user will wait for multiple types of notifications sent by the system. External code needs to check on this. 
        /// </summary>        
        [JsonProperty(PropertyName = "rtid")]
        public CMNotificationRefType RefType { get; set; }

        /// <summary>
        /// Specify, on the receive of this notification, what should be the updation action
        /// </summary>
        [JsonProperty(PropertyName = "oract")]
        public CMNotificationReceiveAction CMNotificationReceiveAction { get; set; }
    }
}
