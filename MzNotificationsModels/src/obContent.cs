/*
 * Content entry tied to a reference id and reference kind, with name, URL-friendly name, tags and
 * image link.
 */
using System;

namespace MzNotificationsModels
{
    public class obContent : BaseModel
    {
        public obContent()
        {
            this.EmailNotificationType = EmailNotificationType.None;
            this.RefId = 0;
            this.RefType = EmailContentRefType.None;
            // Chained assignment runs right to left, so all four strings end up empty.
            this.NameForURL = this.Name = this.Tags = this.ImageURL = string.Empty;

        }

        public EmailNotificationType EmailNotificationType {get; set;}
        public Int64 RefId { get; set; }
        public EmailContentRefType RefType { get; set; }

        public string Name { get; set; }
        public string NameForURL { get; set; }
        public string Tags { get; set; }
        public string ImageURL { get; set; }

    }
}
