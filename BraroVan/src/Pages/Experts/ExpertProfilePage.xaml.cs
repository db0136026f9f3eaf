/*
 * Shows an expert's profile by binding a content view to a new detail view model each time the
 * page appears, then styling it with an application-wide control template.
 */
using XLabs.Forms.Controls;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Experts
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpertProfilePage : ExpertProfilePageXaml
    {
        ControlTemplate ExpertProfileTemplate;

        public ExpertProfilePage ()
		{
			InitializeComponent ();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Rebuilt on every appearance, so returning to the page picks up the current
            // CatalogExpert and Navigation.
            ccContent.BindingContext = new ExpertDetailViewModel(Navigation, ViewModel.CatalogExpert);
            // The key must exist in the application's resources and hold a ControlTemplate.
            ExpertProfileTemplate = (ControlTemplate)Application.Current.Resources["ExpertProfileTemplate"];
            ccContent.ControlTemplate = ExpertProfileTemplate;
        }

       

        async void OnMenuItemClicked(object sender, EventArgs e)
        {
            Button button = (Button)sender;
        }
    }
}
