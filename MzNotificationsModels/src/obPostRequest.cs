/*
 * Posted request details (message, subcategory name, user name, creation time and link), with
 * strings starting empty and CreatedOn null.
 */
using System;

namespace MzNotificationsModels
{
    public class obPostRequest
    {
        public obPostRequest()
        {
            this.Message = this.SubCategoryName = this.UserName = this.URL = string.Empty;
        }
        public string Message { get; set; }
        public string SubCategoryName { get; set; }
        public string UserName { get; set; }

        public DateTime? CreatedOn {get; set;}

        public string URL { get; set; }
    }
}
