/*
 * User details for notifications: id, emails, names, screen names, sign-up mode, app flag, and
 * reference and preference ids.
 */
using System;
using System.Collections.Generic;


namespace MzNotificationsModels
{
    public class obUserInfo: BaseModel
    {
        public obUserInfo()
        {
            this.UserId = 0;
            // Name is not set here and stays null, unlike the other name strings. EmailIds starts
            // as an empty list, separate from the single EmailId.
            this.EmailId = this.FirstName = this.LastName = this.EScreenName = this.ScreenName = string.Empty;
            this.IsUserByApp = false;
            this.EmailIds = new List<string>(); 
        }

        public Int64 UserId { get; set; }
        public string EmailId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public string ScreenName { get; set; }

        public string EScreenName { get; set; }

        public SignUpMode SignUpMode { get; set; }

        public Boolean IsUserByApp { get; set; }

        public List<string> EmailIds { get; set; }
        
        public string Name {get; set; }

        public Int64 RefId {get; set;}

        public NotificationRefType RefType {get; set; }

        public Int16 EmailPreferenceId {get; set;}

        /// <summary>
        /// Int16 ids here cap at 32,767.
        /// </summary>
        public Int16 EmailNotificationTypeId {get; set;}
        
    }
}
