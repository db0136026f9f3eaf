/*
 * Shows an expert's billing accounts in a list, sends a tapped account to the view model to open
 * its detail, and asks the view model for older entries each time the last row scrolls into view.
 */
using BraroVan.Models;
using BraroVan.Enums;
using BraroVan.Pages.Base;
using BraroVan.Statics;
using BraroVan.ViewModels;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpertEarningsPage : ExpertEarningsPageXaml
    {
        
        public ExpertEarningsPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates lv from the XAML.
            lv.ItemAppearing += InfiniteListView_ItemAppearing;

        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

        }
        async void BillingItemTapped(object sender, ItemTappedEventArgs e)
        {
            BillingAccount billingAccount = (BillingAccount)e.Item;

            ViewModel.ExecuteRedirectToBillingDetailCommand(billingAccount);
        }

        void InfiniteListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = (sender as ListView).ItemsSource as IList;

            // A null or non-IList source skips paging; reaching the last row again requests
            // another older page.
            if (items != null && e.Item == items[items.Count - 1])
            {
                ViewModel.LoadExpertAccountCommand.Execute(LoadMBdataType.Old);
            }
        }


    }
}
