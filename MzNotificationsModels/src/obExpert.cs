/*
 * Expert profile snippet with screen name, links, image, tags and description.
 */
using System.Collections.Generic;

namespace MzNotificationsModels
{
    public class obExpert
    {
        public obExpert()
        {
            // ETagsWComma is not set here and stays null, while ETags starts as an empty list.
            // Nothing in this class keeps the two in step.
            this.EScreenName = this.EImageURL = this.EURL = this.EScreenNameForURL = this.EDescription = this.EImageFileNameWoExt = string.Empty;
            this.ETags = new List<string>();
        }

        public string EScreenName { get; set; }
        public string EScreenNameForURL { get; set; }
        public string EImageURL { get; set; }
        public string EImageFileNameWoExt { get; set; }
        public string EURL { get; set; }

        public List<string> ETags { get; set; }
        public string ETagsWComma { get; set; }

        public string EDescription { get; set; }
    }
}
