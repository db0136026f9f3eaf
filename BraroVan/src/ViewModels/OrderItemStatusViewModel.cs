using BraroVan.Models;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// Status of one ordered item (OrderItemStatusPage), opened by tapping the item on the order
    /// page: the item and whether it has been delivered (a reading is delivered when the expert
    /// has sent it).
    /// </summary>
    public class OrderItemStatusViewModel : BaseViewModel
    {
        obShoppingCart catalogOrderItem;
        public obShoppingCart CatalogOrderItem
        {
            get { return catalogOrderItem; }
            set { catalogOrderItem = value; OnPropertyChanged(nameof(CatalogOrderItem)); }
        }

        /// <summary>"Completed" with the day of delivery, else "Pending".</summary>
        public string ItemStatus => CatalogOrderItem?.ItemDeliveryStatus == ItemDeliveryStatus.Completed
            ? "Completed" + (CatalogOrderItem.ItemDeliveredOn == null ? "" : " on " + CatalogOrderItem.ItemDeliveredOn.Value.ToLocalTime().ToString("dd MMM yyyy"))
            : "Pending";

        public OrderItemStatusViewModel(INavigation navigation = null, obShoppingCart _orderItem = null) : base(navigation)
        {
            Title = "Order Item Status";
            IsIconBackVisible = true;
            CatalogOrderItem = _orderItem;
        }
    }
}
