using System;
using System.Collections.Generic;

namespace MzNotificationsModels
{
    public class obEmailTemplate
    {
        public obEmailTemplate()
        {
            this.FromName = this.EmailTemplatePath = this.EmailMainContentTemplatePath = string.Empty;
            this.Message = this.Subject = string.Empty;
            this.IsForceOpenAppStore = false;

            this.PostRequest = new obPostRequest();

            this.Experts = new List<obExpert>();
            this.Contents = new List<obContent>();
            this.Items = new List<obItem>();

            this.Order = new obOrder();
            this.obBillingInfo = new obBillingInfo();
        }
        //Important fields

        //This is for sending unsubscribed mail emails. In that case the user id will 
        //be 0 and email id will be there; 
        //In case of normal email id the opposite will be true
        //This will be populated by database on readback of processed records
        public long ParentNotificationEmailId { get; set; }

        //Very very important:
        //this is for generation unsubscribed link - primarily. But can be used for future
        public string ParentNotificationRandomString { get; set; }


        public string FromName { get; set; }
        public string FromImageURL { get; set; }

        public Boolean IsForceOpenAppStore { get; set; }
        public string EmailTemplatePath { get; set; }
        public string EmailMainContentTemplatePath { get; set; }

        public string Message { get; set; }
        public string Subject { get; set; }

        //This will be generated during process
        public string strHtmlBody { get; set; }
        public string strTextBody { get; set; }

        public string EventLink { get; set; }



        #region additional information sent out

        //
        //Following groups are send out separately
        public obPostRequest PostRequest { get; set; }



        public List<obExpert> Experts { get; set; }

        public List<obContent> Contents { get; set; }

        public obOrder Order { get; set; }
        public List<obItem> Items { get; set; }

        public obBillingInfo obBillingInfo { get; set; }

        #endregion additional information sent out
    }
}
