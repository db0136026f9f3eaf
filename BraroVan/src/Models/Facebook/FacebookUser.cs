using Newtonsoft.Json;

namespace BraroVan.Models.Facebook
{
    /// <summary>
    /// The user a Facebook login returns, with the Graph API field names. Email and Gender may be
    /// empty when the user did not share them.
    /// </summary>
    public class FacebookUser
    {
        public FacebookUser()
        {
        }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("first_name")]
        public string FirstName { get; set; }

        [JsonProperty("last_name")]
        public string LastName { get; set; }

        [JsonProperty("gender")]
        public string Gender { get; set; }
    }
}
