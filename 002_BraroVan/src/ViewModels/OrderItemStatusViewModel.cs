using BraroVan.Models;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// Status of one ordered item (OrderItemStatusPage). The page shows the target member panel
    /// and the title only.
    /// </summary>
    public class OrderItemStatusViewModel : BaseViewModel
    {
        obShoppingCart catalogOrderItem;
        public obShoppingCart CatalogOrderItem
        {
            get { return catalogOrderItem; }
            set { catalogOrderItem = value; OnPropertyChanged(nameof(CatalogOrderItem)); }
        }

        public OrderItemStatusViewModel(INavigation navigation = null, obShoppingCart _orderItem = null) : base(navigation)
        {
            Title = "Order Item Status";
            IsIconBackVisible = true;
            CatalogOrderItem = _orderItem;
        }
    }
}
