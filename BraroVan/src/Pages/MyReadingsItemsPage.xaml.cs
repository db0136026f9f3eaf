/*
 * Code-behind for a two-tab list of cart items, where the view model does the loading and
 * navigation. A tab tap sets the tab flags, empties the shared CartItems collection and runs that
 * tab's read command. When the last row scrolls into view, the same command runs again to load
 * more. Tapping a row opens a detail page chosen by the selected tab.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BraroVan.ViewModels;
using BraroVan.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyReadingsItemsPage : MyReadingsItemsPageXaml
    {                		
		public MyReadingsItemsPage()
		{
            InitializeComponent();

            // Hooks the scroll handler that triggers loading more rows when the list reaches its
            // end.
            fab.ItemAppearing += InfiniteListView_ItemAppearing;
		}

        private async void MyReadingsItemsTapped(object sender, ItemTappedEventArgs e)
        {
            var clickedItem = ((obShoppingCart)e.Item);
            // Pending tab opens cart details; billed tab opens billing details; with neither flag
            // set the tap does nothing.
            if (ViewModel.IsPendingOrdersTabSelected)
                await ViewModel.RedirectToCartDetailsPage(clickedItem);
            else if (ViewModel.IsMyOrdersTabSelected)
            {
                ViewModel.ExecuteRedirectToBillingDetailCommand(clickedItem);
            }
        }

        void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = (sender as ListView).ItemsSource as IList;

            // Proceeds only when the row appearing is the final one in the bound list.
            if (items == null || e.Item != items[items.Count - 1])
                return;

            if (ViewModel.IsMyOrdersTabSelected)
            {
                ViewModel.ReadMyReadingsAndItemsBilledCommand.Execute(null);
            }
            else if (ViewModel.IsPendingOrdersTabSelected)
            {
                ViewModel.ReadPendingItemsCommand.Execute(null);
            }
        }

        public void OnTabItemClicked(object sender, EventArgs e)
        {
            var s = (StackLayout)sender;
            if (s.ClassId == "MyOrders")
            {
                // Ignores the tap while a load is running, so flags and items stay unchanged.
                if (ViewModel.IsBusy)
                    return;
                ViewModel.IsMyOrdersTabSelected = true;
                ViewModel.IsPendingOrdersTabSelected = false;
                // Clears the old tab's rows before the new tab's command fills the same
                // collection.
                for (int i = ViewModel.CartItems.Count - 1; i >= 0; i--)
                {
                    ViewModel.CartItems.RemoveAt(i);
                }
                ViewModel.ReadMyReadingsAndItemsBilledCommand.Execute(null);
            }
            else if (s.ClassId == "PendingOrders")
            {
                if (ViewModel.IsBusy)
                    return;
                ViewModel.IsMyOrdersTabSelected = false;
                ViewModel.IsPendingOrdersTabSelected = true;
                for (int i = ViewModel.CartItems.Count - 1; i >= 0; i--)
                {
                    ViewModel.CartItems.RemoveAt(i);
                }
                ViewModel.ReadPendingItemsCommand.Execute(null);
            }
        }
    }
}
