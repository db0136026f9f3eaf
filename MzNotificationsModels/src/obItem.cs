/*
 * Item details for notifications: id and id kind, subcategory, names, tags, image, description,
 * link, optional event date, purposes and screen name.
 */
using System;
using System.Collections.Generic;

namespace MzNotificationsModels
{
    public class obItem : BaseModel
    {
        public obItem()
        {
            this.Name = this.NameForURL = this.Tags = this.ImageURL = this.ItemURL = this.Description = this.EScreenName = string.Empty;
            this.ItemId = 0;
            this.ItemIdType = EmailItemIdType.None;
            this.SubCategoryId = 0;
            this.EventDate = null;
            // Every string starts empty and ListPurpose starts as an empty list, so readers need
            // no null checks. EventDate stays null when no date applies.
            this.ListPurpose = new List<string>();
        }

        public Int64 ItemId { get; set; }
        public EmailItemIdType ItemIdType { get; set; }
        public Int16 SubCategoryId { get; set; }

        public string Name { get; set; }
        public string NameForURL { get; set; }
        public string Tags { get; set; }
        public string ImageURL { get; set; }
        public string Description { get; set; }
        public string ItemURL { get; set; }

        public DateTime? EventDate { get; set; }

        public List<string> ListPurpose { get; set; }

        public string EScreenName { get; set; }
    }
}
