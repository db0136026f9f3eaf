/*
 * Code-behind for an expert detail page. It hides the navigation bar on UWP whenever the page
 * appears, and opens a services list for the current expert from a page menu. It also switches
 * among three tabs by setting flags on ViewModel.
 */
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Services;
using BraroVan.Services;
using BraroVan.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Experts
{
    public partial class ExpertDetailPage : ExpertDetailPageXaml
    {
        public ExpertDetailPage()
        {
            InitializeComponent();
        }
    
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The bar is hidden on every appearance, and only on UWP.
            if (Device.RuntimePlatform == Device.UWP)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        private async void OnButtonTestModalPopUp(object sender, EventArgs e)
        {
            ChatRequest request = new ChatRequest();
            request.FromScreenName = "Dummy";
            request.Message = $"Received new request";
        }
        private async void OnPageMenuLabelClicked(object sender, EventArgs e)
        {
            // The cast throws if the handler is attached to anything other than a StackLayout.
            // ClassId picks the action, and only "Services" navigates.
            var pageMenu = (StackLayout)sender;

            if (pageMenu.ClassId == "Services")
            {
                // The new view model receives the page's Navigation twice, through its constructor
                // and its property, together with ViewModel.CatalogExpert.
                await Navigation.PushAsync(new ServicesListPage()
                {
                    BindingContext = new ServicesListViewModel(Navigation, ViewModel.CatalogExpert)
                    {
                        Navigation = this.Navigation
                    }
                });
            }
        }

        public void OnTabItemClicked(object sender, EventArgs e)
        {
            var item = (StackLayout)sender;
            // Each known ClassId sets exactly one flag true and clears the other two. For example,
            // "CCPM" selects the minute tab. Unknown IDs leave the selection unchanged.
            if (item.ClassId == "CCPC")
            {
               ViewModel.IsTabMinuteSelected = false;
                ViewModel.IsTabSessionSelected = true;
                ViewModel.IsTabEmailSelected = false;
            }
            else if (item.ClassId == "CCPM")
            {
               ViewModel.IsTabMinuteSelected = true;
                ViewModel.IsTabSessionSelected = false;
                ViewModel.IsTabEmailSelected = false;
            }
            else if (item.ClassId == "CCPE")
            {
                ViewModel.IsTabMinuteSelected = false;
                ViewModel.IsTabSessionSelected = false;
                ViewModel.IsTabEmailSelected = true;
            }


        }
    }
}
