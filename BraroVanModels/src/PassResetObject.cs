/*
 * Holds password-reset data, and Newtonsoft writes each property under a short JSON key.
 */
using Newtonsoft.Json;

namespace BraroVan.Models
{
    public class PassResetObject : BaseModel
    {
        public PassResetObject()
        {
            EmailAddress = AccessToken = string.Empty;
            AccessTokenId = 0;
        }
        [JsonProperty("em")]
        public string EmailAddress { get; set; }
        /// <summary>
        /// The constructor does not set UserId, so it stays null unless assigned; the other strings
        /// start empty.
        /// </summary>
        [JsonProperty("uid")]
        public string UserId { get; set; }
        [JsonProperty("at")]
        public string AccessToken { get; set; }
        [JsonProperty("atid")]
        public long AccessTokenId { get; set; }
        [JsonProperty("rsr")]
        public PassResetLinkReturnStatusReason ReturnStatusReason { get; set; }
    }
}
