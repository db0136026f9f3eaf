using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// A client's rating of an expert after a session. Stars run from 1 to 5; 0 means not rated
    /// yet. The contact's name and image are shown on the rating page.
    /// </summary>
    public class obRating : BaseModel
    {
        public obRating() : base()
        {
            Review = string.Empty;
            Stars = 0;
        }

        [JsonProperty("uid")]
        public long UserId { get; set; }

        [JsonProperty("euid")]
        public long ExpertUserId { get; set; }

        [JsonProperty("rid")]
        public long RefId { get; set; }

        [JsonProperty("rt")]
        public RatingRefType RefType { get; set; }

        [JsonProperty("sid")]
        public long SessionId { get; set; }

        [JsonProperty("rst")]
        public RatingSessionType RatingSessionType { get; set; }

        [JsonProperty("ieh")]
        public bool IsExpertHired { get; set; }

        [JsonProperty("iuhf")]
        public bool IsUserHavingFundsAtSessionStart { get; set; }

        [JsonProperty("st")]
        public byte Stars { get; set; }

        [JsonProperty("rv")]
        public string Review { get; set; }

        [JsonProperty("csn")]
        public string ContactScreenName { get; set; }

        [JsonProperty("cimg")]
        public string ContactImageUrl { get; set; }
    }
}
