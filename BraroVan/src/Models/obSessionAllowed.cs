using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// Whether a client may start a session with only part of the price in the wallet ("minimum
    /// price range" offer), and the free seconds left with this expert.
    /// </summary>
    public class obSessionAllowed : BaseModel
    {
        public obSessionAllowed() : base()
        {
            SessionOfferType = SessionOfferType.None;
        }

        [JsonProperty("uid")]
        public long UserId { get; set; }

        [JsonProperty("ceb")]
        public decimal ClientExistingBalance { get; set; }

        [JsonProperty("sot")]
        public SessionOfferType SessionOfferType { get; set; }

        [JsonProperty("iswmpra")]
        public bool IsSessionWMinPriceRangeAllowed { get; set; }

        [JsonProperty("iebmpro")]
        public bool IsExistingBalanceForMinPriceRangeOption { get; set; }

        [JsonProperty("mprfinr")]
        public decimal MinPriceRangeFromINR { get; set; }

        [JsonProperty("mprtinr")]
        public decimal MinPriceRangeToINR { get; set; }

        [JsonProperty("mprfusd")]
        public decimal MinPriceRangeFromUSD { get; set; }

        [JsonProperty("mprtusd")]
        public decimal MinPriceRangeToUSD { get; set; }

        [JsonProperty("fslwte")]
        public short FreeSecondsLeftWThisExpert { get; set; }
    }
}
