/*
 * Code-behind for a billing list page bound to ClientBillingViewModel. A tapped account goes to
 * the view model's redirect method, and showing the last row runs the load command with
 * LoadMBdataType.Old to load more accounts.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Enums;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.Billing
{
    public abstract class ClientBillingPageXaml : ModelBoundContentPage<ClientBillingViewModel> { }
    public partial class ClientBillingPage : ClientBillingPageXaml
    {
        public ClientBillingPage()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, since that call creates lv.
            lv.ItemAppearing += InfiniteListView_ItemAppearing;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        
        private async void BillingItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Assumes every row is a BillingAccount; any other item throws on the cast.
            var item = (Models.BillingAccount)e.Item;
            ViewModel.ExecuteRedirectToBillingDetailCommand(item);
        }

        void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = (sender as ListView).ItemsSource as IList;
            // If ItemsSource is not an IList, items is null and no further loading happens.
            if (items != null && e.Item == items[items.Count - 1] )
            {
                ViewModel.LoadClientAccountCommand.Execute(LoadMBdataType.Old);

            }
        }

    }
}
