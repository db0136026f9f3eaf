using System;
using SQLite;

namespace BraroVan.Models
{
    /// <summary>
    /// A row of the local database: one image downloaded from the server, kept with its blob so
    /// the home banners show without a new download. ImageId is the server's image id.
    /// </summary>
    public class DownloadedImage
    {
        public DownloadedImage()
        {
        }

        [PrimaryKey]
        public long ImageId { get; set; }

        public string ImageUrl { get; set; }

        public byte[] DownloadedImageBlob { get; set; }

        public string Caption { get; set; }

        public string SubCaption { get; set; }

        public byte RefTypeId { get; set; }

        public byte SubRefTypeId { get; set; }

        public long RefId { get; set; }

        public DateTime? EventOn { get; set; }

        public long ModifiedTS { get; set; }

        public long ActivatedTS { get; set; }

        public bool IsEnabled { get; set; }
    }
}
