/*
 * Turns a tap on a services-list Item into a pushed detail page. The item gets the catalog
 * expert's screen name and image URL, is wrapped in a ServiceDetailViewModel, and becomes the new
 * page's BindingContext.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using BraroVan.ViewModels;
using BraroVan.Models;
using ImageCircle.Forms.Plugin.Abstractions;
namespace BraroVan.Pages.Services
{
    public partial class ServicesListPage : ServicesListPageXaml
    {
        public ServicesListPage()
        {
            InitializeComponent();
        }

        async void ServicesListItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Throws InvalidCastException if the tapped entry isn't an Item.
            Item selectedItem = (Item)e.Item;
            // Mutates the list's own Item, so these values stay on it afterwards.
            selectedItem.ScreenNameSupplier = ViewModel.CatalogExpert.ScreenName;
            selectedItem.ImageUrlSupplier = ViewModel.CatalogExpert.ImageUrl;
            ServiceDetailViewModel viewmodel = new ServiceDetailViewModel(Navigation, selectedItem);
            viewmodel.Navigation = Navigation;
            await Navigation.PushAsync(new ServiceDetailPage()
            {
                BindingContext = viewmodel
            });
        }
        /// <summary>
        /// Takes the Item from the tapped StackLayout's BindingContext rather than from event
        /// arguments.
        /// </summary>
        async void ServicesListItemTappedOld(object sender, EventArgs e)
        {
            var stackLayout = (StackLayout)sender;
            Item Itemx = new Item();
            Item item = (Item)stackLayout.BindingContext;
            item.ScreenNameSupplier = ViewModel.CatalogExpert.ScreenName;
            item.ImageUrlSupplier = ViewModel.CatalogExpert.ImageUrl;
        }
    }
}
