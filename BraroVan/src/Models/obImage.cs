using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BraroVan.Models
{
    /// <summary>
    /// A banner or messenger image the server offers for display. As a request to ReadImages it
    /// carries the wanted ref types and the ids already held on the device, so the lists start
    /// empty rather than null.
    /// </summary>
    public class obImage : BaseModel
    {
        public obImage() : base()
        {
            ListRefTypeIds = new List<string>();
            ListSubRefTypeIds = new List<string>();
            ListExistingImageIds = new List<string>();
        }

        [JsonProperty("uid")]
        public long UserId { get; set; }

        [JsonProperty("rtid")]
        public byte RefTypeId { get; set; }

        /// <summary>
        /// RefTypeId read as its enum; setting one sets the other.
        /// </summary>
        [JsonIgnore]
        public ImageRefType RefType
        {
            get => (ImageRefType)RefTypeId;
            set => RefTypeId = (byte)value;
        }

        [JsonProperty("srtid")]
        public byte SubRefTypeId { get; set; }

        [JsonIgnore]
        public ImageSubRefType SubRefType
        {
            get => (ImageSubRefType)SubRefTypeId;
            set => SubRefTypeId = (byte)value;
        }

        [JsonProperty("rid")]
        public long RefId { get; set; }

        [JsonProperty("cap")]
        public string Caption { get; set; }

        [JsonProperty("scap")]
        public string SubCaption { get; set; }

        [JsonProperty("ipath")]
        public string ImagePath { get; set; }

        [JsonProperty("ifn")]
        public string ImageFileName { get; set; }

        /// <summary>
        /// Date of the event the banner announces; a banner without one shows no date.
        /// </summary>
        [JsonProperty("evon")]
        public DateTime? EventOn { get; set; }

        /// <summary>
        /// Timestamps of the last change and of the activation; 0 means not active.
        /// </summary>
        [JsonProperty("mts")]
        public long ModifiedTS { get; set; }

        [JsonProperty("ats")]
        public long ActivatedTS { get; set; }

        [JsonProperty("ien")]
        public bool IsEnabled { get; set; }

        [JsonProperty("lrtids")]
        public List<string> ListRefTypeIds { get; set; }

        [JsonProperty("lsrtids")]
        public List<string> ListSubRefTypeIds { get; set; }

        [JsonProperty("leiids")]
        public List<string> ListExistingImageIds { get; set; }
    }
}
