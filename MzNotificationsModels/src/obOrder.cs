using System;
using System.Collections.Generic;

namespace MzNotificationsModels
{
    public class obOrder
    {
        public obOrder()
        {
            this.OrderId = this.OrderIdLong = this.OrderItemId = this.EScreenName = string.Empty;
            this.Item = new obItem();
            this.Items = null;

        }
        //These are custom order id -- for easy viewing and communication
        public string OrderId { get; set; }
        public string OrderIdLong { get; set; }
        public string OrderItemId { get; set; }
        public string EScreenName { get; set; }

        public DateTime? OrderDate { get; set; }


        //This is coming from legacy
        public obItem Item { get; set; }

        //Most recent code base
        public List<obItem> Items { get; set; }

        public string OrderURL { get; set; }

    }
}
