using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// A search: the keyword and item type going out, and one found item per result coming back.
    /// </summary>
    public class obSearch : BaseModel
    {
        public obSearch() : base()
        {
            SearchKeyword = string.Empty;
        }

        [JsonProperty("kw")]
        public string SearchKeyword { get; set; }

        [JsonProperty("sit")]
        public SearchItemType SearchItemType { get; set; }

        [JsonProperty("si")]
        public obSearchItem SearchItem { get; set; }
    }
}
