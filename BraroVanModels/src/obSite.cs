/*
 * Pairs a site id and name, serialized as "sid" and "sn"; both start as empty strings, not null.
 */
using Newtonsoft.Json;

namespace BraroVan.Models
{
    public class obSite
    {
        public obSite()
        {
            SiteId = SiteName = string.Empty;
        }

        [JsonProperty("sid")]
        public string SiteId { get; set; }

        [JsonProperty("sn")]
        public string SiteName { get; set; }
    }
}
