using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// The app's access token for one user, issued by the server against the e-mail address or
    /// user id and then exchanged for the web-API token. It does not derive from BaseModel: its
    /// ReturnStatus is an AuthReturnStatus, not a ReturnStatus.
    /// </summary>
    public class Token
    {
        public Token()
        {
            ReturnStatus = AuthReturnStatus.None;
        }

        /// <summary>
        /// Id of the access token (AccessTokenId in the local database and on Member).
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("uid")]
        public string UserId { get; set; }

        [JsonProperty("em")]
        public string EmailAddress { get; set; }

        [JsonProperty("at")]
        public string AccessToken { get; set; }

        [JsonProperty("con")]
        public DateTime? CreatedOn { get; set; }

        [JsonProperty("rs")]
        public AuthReturnStatus ReturnStatus { get; set; }
    }
}
