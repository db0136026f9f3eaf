/*
 * Shows a list page and, when a row is tapped, pushes a detail page bound to that row's item.
 */
using System;
using BraroVan.Models;
using BraroVan.ViewModels;
using Xamarin.Forms;

namespace BraroVan.Pages.Pujas
{
    public partial class PujaListPage : PujaListPageXaml
    {
        public PujaListPage()
        {
            InitializeComponent();
        }

        private async void OnListItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast expects every list item to be an Item; any other type throws
            // InvalidCastException.
            var item = (Item)e.Item;
            // The view model gets this page's Navigation twice: through its constructor and
            // through the Navigation property initializer.
            await Navigation.PushAsync(new PujaDetailPage
            {
                BindingContext = new PujaDetailViewModel(Navigation, item) { Navigation = this.Navigation }
            });
        }
    }
}
