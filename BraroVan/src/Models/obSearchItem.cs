using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// One search result: a category, an inner category or a post, with its display name.
    /// </summary>
    public class obSearchItem : BaseModel
    {
        public obSearchItem() : base()
        {
            Name = string.Empty;
        }

        [JsonProperty("nm")]
        public string Name { get; set; }

        [JsonProperty("itid")]
        public SearchItemType ItemTypeId { get; set; }

        /// <summary>
        /// The item type as shown beside the name, e.g. "Inner Category" for InnerCategory.
        /// </summary>
        [JsonIgnore]
        public string SearchItemTypeDisplay
        {
            get
            {
                switch (ItemTypeId)
                {
                    case SearchItemType.Category:
                        return "Category";
                    case SearchItemType.InnerCategory:
                        return "Inner Category";
                    case SearchItemType.Post:
                        return "Post";
                    default:
                        return string.Empty;
                }
            }
        }
    }
}
