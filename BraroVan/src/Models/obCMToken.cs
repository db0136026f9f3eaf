using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// A push token registered for one messenger (device) of a user. The server answers
    /// ResponseFromCMMsngrInfoMissing when it no longer knows the messenger.
    /// </summary>
    public class obCMToken : BaseModel
    {
        public obCMToken() : base()
        {
        }

        [JsonProperty("uid")]
        public long UserId { get; set; }

        [JsonProperty("mid")]
        public long MsngrId { get; set; }

        [JsonProperty("guid")]
        public string Guid { get; set; }

        [JsonProperty("dvid")]
        public string DeviceId { get; set; }

        [JsonProperty("tk")]
        public string Token { get; set; }
    }
}
