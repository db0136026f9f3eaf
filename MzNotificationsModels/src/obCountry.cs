/*
 * Country record whose code, name and ISO fields Newtonsoft.Json maps to the lowercase keys code,
 * name and iso.
 */
using Newtonsoft.Json;

namespace MzNotificationsModels
{
    public class obCountry
    {
        public obCountry()
        {
            this.Name = this.ISO = this.Code = string.Empty;


        }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("iso")]
        public string ISO { get; set; }
    }
}
