/*
 * Cart summary with an id, items and link. The item list starts empty, while CartURL stays null
 * until set.
 */
using System.Collections.Generic;

namespace MzNotificationsModels
{
    public class obCartInfo
    {
        public obCartInfo()
        {
            this.CartMainId = string.Empty;
            this.CartItems = new List<obItem>();

        }

        public string CartMainId { get; set; }
        public List<obItem> CartItems { get; set; }

        public string CartURL { get; set; }

    }
}
