/*
 * Wraps a single shopping cart entry for display and raises a change notification whenever the
 * wrapped entry is replaced.
 */
using BraroVan.Models;
using BraroVan.ViewModels.Base;


namespace BraroVan.ViewModels
{
    public class CartItemViewModel : BaseViewModel
    {
        obShoppingCart catalogCartItem;
        public obShoppingCart CatalogCartItem
        {
            get { return catalogCartItem; }
            set
            {
                catalogCartItem = value;
                OnPropertyChanged("CatalogCartItem");
            }
        }
        public CartItemViewModel(obShoppingCart _cartitem) : base(null, null)
        {
            Title = "Cart Item";
            // Assigning through the property rather than the field also raises the change
            // notification during construction.
            CatalogCartItem = _cartitem;
        }
    }
}
