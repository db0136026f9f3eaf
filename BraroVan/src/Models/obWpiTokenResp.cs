using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// Answer of the web API's token endpoint (OAuth2 password and refresh_token grants), hence
    /// the OAuth field names. ExpiresIn is in seconds; Error is empty or null when the token was
    /// issued, e.g. "invalid_client" when it was refused.
    /// </summary>
    public class obWpiTokenResp
    {
        public obWpiTokenResp()
        {
        }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("expires_in")]
        public string ExpiresIn { get; set; }

        [JsonProperty("error")]
        public string Error { get; set; }
    }
}
