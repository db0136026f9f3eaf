/*
 * Named email preference with a parent preference id that starts at 0.
 */
using System;

namespace MzNotificationsModels
{
    public class obEmailPreference : BaseModel
    {
        public obEmailPreference()
        {
            this.EmailPreference = string.Empty;
            this.ParentEmailPreferenceId = 0;
        }

        public string EmailPreference { get; set; }

        public Int16 ParentEmailPreferenceId { get; set; }
    }
}
