/*
 * Code-behind for an order page: tapping a list item hands that cart item to the page's view
 * model, which opens its status page.
 */
using BraroVan.Converters;
using BraroVan.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{    
    public partial class OrderDetailsSuccessfulPage : OrderDetailsSuccessfulPageXaml
    {
        #region Constructors

        public OrderDetailsSuccessfulPage()
        {
            InitializeComponent();
        }
        #endregion


	    #region Event Handlers

        private void fab_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast throws InvalidCastException if the list holds any item that is not an
            // obShoppingCart.
            var item = (obShoppingCart)e.Item;
            ViewModel.GoToOrderItemStatusPage(item);
        }
        #endregion
    }
}
