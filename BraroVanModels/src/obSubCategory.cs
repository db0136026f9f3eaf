/*
 * Plain data model for a subcategory linked to a parent by ParentSubCategoryId and grouped by
 * ClusterId. Boolean flags mark which sections it applies to. Its only computed value is a
 * thumbnail that is null unless ImageUrl looks like a file name.
 */
using System;
using System.Linq;

namespace BraroVan.Models
{
    public class obSubCategory : BaseModel
    {

        /// <summary>
        /// Only ImageUrl, Description, Name and ParentSubCategoryId start empty. NameForURL,
        /// ClusterId and ParentSubCategoryName remain null, and the flags remain false.
        /// </summary>
        public obSubCategory()
        {
            this.ImageUrl = this.Description = this.Name = this.ParentSubCategoryId = String.Empty;
        }

        public string Name { get; set; }
        public string NameForURL { get; set; }

        public string Description { get; set; }

        public string ImageUrl { get; set; }

        public string ParentSubCategoryId { get; set; }
        public string ClusterId { get; set; }

        public string ParentSubCategoryName { get; set; }

        /// <summary>
        /// The flags are independent, so a subcategory can be marked for several sections at once
        /// or for none.
        /// </summary>
        public bool IsExpertCat { get; set; }
        public bool IsReadingCat { get; set; }
        public bool IsArticleCat { get; set; }
        public bool IsPujaCat { get; set; }
        public bool IsStoreCat { get; set; }

        /// <summary>
        /// Null when ImageUrl is null, blank or has no '.'; otherwise ImageUrl. For example, "cat"
        /// gives null and "cat.png" gives "cat.png".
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
    }
}
