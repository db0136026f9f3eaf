/*
 * Handles the search page's events. Clearing the search bar empties the view model's result
 * collection. Tapping a result opens a post detail page or a by-category results page, and the new
 * view model takes the current CatalogTargetMemberDetails and Navigation. The abstract base ties
 * the page to MySearchNViewModel through ModelBoundContentPage.
 */
using BraroVan.Models;
using BraroVan.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Pages.Base;
using BraroVan.Pages.Pujas;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MySearchNPage : MySearchNPageXaml
	{
        public MySearchNPage()
        {
            InitializeComponent();
            
        }

        async void SearchBarTextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Only an exactly empty string clears the results; null or whitespace text, and any
            // other edit, leaves them unchanged.
            if (((SearchBar)sender).Text == "")
            {
                ViewModel.SearchResultCollection.Clear();
            }         
        }
        async void OnListItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast throws InvalidCastException if the list holds anything other than obSearch.
            obSearch searcItem = (obSearch)e.Item;
            var vm = ViewModel;
            // Item types other than Post and Category match neither branch, so tapping them does
            // nothing.
            if ((SearchItemType)searcItem.SearchItem.ItemTypeId == SearchItemType.Post)
            {
                // Only Id and Name are copied into the Item handed to the detail view model.
                var post = new Item() { Id = searcItem.SearchItem.Id, Name = searcItem.SearchItem.Name };
                await Navigation.PushAsync(new PujaDetailPage()
                {
                    BindingContext = new PujaDetailViewModel(Navigation, post)
                    {                      
                        CatalogTargetMemberDetails = vm.CatalogTargetMemberDetails,
                        Navigation = Navigation
                    }

                }, false);
            }
            else if ((SearchItemType)searcItem.SearchItem.ItemTypeId == SearchItemType.Category)
            {
                await Navigation.PushAsync(new SearchResultsByCategoryPage()
                {
                    BindingContext = new SearchResultsByCategoryViewModel(searcItem.SearchItem)
                    {
                        CatalogTargetMemberDetails = vm.CatalogTargetMemberDetails,
                        Navigation = Navigation
                    }
                }, false);

            }
        }

    }

    public abstract class MySearchNPageXaml : ModelBoundContentPage<MySearchNViewModel>
    {
        protected MySearchNPageXaml()
        {

        }
    }
}
