using System;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// The JSON keys here equal the property names. The attribute, not the C# name, fixes each wire
    /// key.
    /// </summary>
    public class AppUrlObject : BaseModel
    {
        public AppUrlObject() : base()
        {
            
        }
        
        /// <summary>
        /// uri
        /// </summary>
        [JsonProperty(PropertyName = "uri")]
        public string uri { get; set; }

        /// <summary>
        /// In the play store
        /// </summary>
        [JsonProperty(PropertyName = "ipr")]
        public string ipr { get; set; }

        /// <summary>
        /// Url Type
        /// </summary>
        [JsonProperty(PropertyName = "utp")]
        public WpiUrlType utp { get; set; }
    }
}
