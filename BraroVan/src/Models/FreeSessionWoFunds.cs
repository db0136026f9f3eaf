using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// Whether a client without funds may start a free session at all, and with this expert.
    /// </summary>
    public class FreeSessionWoFunds
    {
        public FreeSessionWoFunds()
        {
        }

        [JsonProperty("ifswfa")]
        public bool IsFreeSessionWoFundsAllowed { get; set; }

        [JsonProperty("ifswfwte")]
        public bool IsFreeSessionWoFundsAllowedWithThisExpert { get; set; }
    }
}
