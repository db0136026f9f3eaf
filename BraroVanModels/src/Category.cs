/*
 * Plain data model for a category that can point to a parent category through ParentCategoryId.
 * Its computed properties derive image names and paths from ImageUrl and the inherited Id; nothing
 * here changes state.
 */
using System;
using System.Linq;

namespace BraroVan.Models
{
    public class Category : BaseModel
    {

        /// <summary>
        /// Only ImageUrl, Description, Name and ParentCategoryId start as empty strings. NameSmall,
        /// NameTwisted, ParentCategoryName and IconFontAwesome stay null until they are assigned.
        /// </summary>
        public Category()
        {
            this.ImageUrl = this.Description = this.Name = this.ParentCategoryId = String.Empty;
        }
        
        public string Name { get; set; }

        public string NameSmall{ get; set; }

        public string NameTwisted{ get; set; }//to be used in Proper case (initcap) for seo, to be used in url for page urls it needs to be converted to small letter (lower case)

        public string Description { get; set; }

        public string ImageUrl { get; set; }

        public string ParentCategoryId { get; set; }

        public string ParentCategoryName { get; set; }

        public bool HasSubCategories { get; set; }

        public string IconFontAwesome { get; set; }

        /// <summary>
        /// Returns null when ImageUrl is null, blank or has no '.', and otherwise returns ImageUrl
        /// unchanged. For example, "icon" gives null and "icon.png" gives "icon.png".
        /// </summary>
        public string ThumbnailImageUrl
        {
            get
            {
                if (string.IsNullOrWhiteSpace(this.ImageUrl) || this.ImageUrl.Contains(".") == false)
                {
                    return null;
                }
                else
                {
                    return this.ImageUrl;
                }
            }
        }

        public string DisplayedImagePath
        {
            get
            {
                // Builds a relative path from Id alone and ignores ImageUrl. If Id is 7, the path
                // ends in "\icons\7.png".
                return @"~\..\..\..\resources\images\icons\" + this.Id + ".png";
            }
        }

        public string ImageResourceId
        {
            get
            {
                // If Id is 7, this gives "Cat7.png".
                return "Cat" + this.Id + ".png";
            }
        }
    }
}
