/*
 * Searches by keyword through a data service and publishes the results, and can return a chosen
 * result to a parent view model before closing the modal page. The search is a plain public method
 * rather than a command, so callers invoke ExecuteSearchCommand directly. A selection goes through
 * PassListItemValueToBasePageCommand, which calls ParentViewModel and then pops the modal page.
 * Both handlers gate on the shared IsBusy flag. Error alerts are shown only when an application
 * main page exists, and a failed search leaves the earlier results in place.
 */
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BraroVan.classes;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class MySearchViewModel : BaseViewModel
    {

        private ObservableCollection<obSearch> searchResultCollection;

        /// <summary>
        /// Assigning a new collection raises one notification, so the bound list swaps to the new
        /// result set as a whole.
        /// </summary>
        public ObservableCollection<obSearch> SearchResultCollection
        {

            get
            {
                return searchResultCollection;
            }
            set
            {
                searchResultCollection = value;
                OnPropertyChanged(nameof(SearchResultCollection));
            }
        }
        private readonly IDataServiceSearch _DataService;
        private int noOfSearches;
        public int NoOfSearches
        {
            get
            {
                return noOfSearches;
            }
            set
            {
                noOfSearches = value;
                OnPropertyChanged(nameof(NoOfSearches));
            }

        }
        /// <summary>
        /// Navigation and the event aggregator go to the base as null. PopModalAsync in the
        /// selection handler depends on this.Navigation being available by the time an item is
        /// chosen.
        /// </summary>
        public MySearchViewModel(BaseViewModel _parentViewModel=null) : base(navigation:null,eventAggregator:null)
        {
            if (_parentViewModel != null) { ParentViewModel = _parentViewModel; }
            
            _DataService = new DataServiceSearch();
            NoOfSearches = 0;
        }

        /// <summary>
        /// When no parent is passed this stays null, and a selection then throws inside the try and
        /// lands in the catch.
        /// </summary>
        public BaseViewModel ParentViewModel;
        /// <summary>
        /// This is exposed as a plain method, not a Command. If obj is null, the first ToString
        /// call inside try throws. The catch reports it, and finally clears IsBusy.
        /// </summary>
        public async void ExecuteSearchCommand(object obj)
        {
            // The counter is incremented before the busy check, so dropped and too-short calls are
            // counted too.
            NoOfSearches++;
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // One- or two-character text returns without searching, for example "hi". Empty
                // text skips the length test and is searched.
                if (obj.ToString() != null && obj.ToString() != "" && obj.ToString().Length < 3) { return; }
                
                obSearch obSearch = new obSearch();
                obSearch.SearchKeyword = obj.ToString();
                // A nonzero constant restricts results to categories, and zero searches all item
                // types.
                if (Constants.WEB_SEARCH_ONLY_CATEGORY !=0)
                {
                    obSearch.SearchItemType =SearchItemType.Category;
                }
                else
                {
                    obSearch.SearchItemType = SearchItemType.All;
                }
                // The collection is assigned only after the service call completes, so the bound
                // list keeps the old results until then.
                SearchResultCollection = new ObservableCollection<obSearch>(await _DataService.GetSearchResult(obSearch));
            }
            catch (Exception exp)
            {
                String s = exp.Message.ToString();
                // If there is no application or main page, the alert is skipped and the failure
                // ends without any visible message.
                var page = Application.Current?.MainPage;
                if (page != null) await page.DisplayAlert("Search failed", s, "OK");
                return;               
            }
            finally
            {
                IsBusy = false;
            }
        }


        Command passListItemValueToBasePageCommand;
        public Command PassListItemValueToBasePageCommand => passListItemValueToBasePageCommand ?? (passListItemValueToBasePageCommand = new Command<object>(ExecutePassListItemValueToBasePageCommand));

        private async void ExecutePassListItemValueToBasePageCommand(object inobj)
        {
            if (IsBusy) return;
            IsBusy = true;
            PassListItemValueToBasePageCommand.ChangeCanExecute();
            try
            {
                // The cast throws for anything other than an obSearch. The parent is notified
                // before the modal page is popped.
                obSearch tag_obSearch = (obSearch)inobj;
                ParentViewModel.OnValueReceivedFromPushedPage(tag_obSearch);
                await this.Navigation.PopModalAsync();

                
            }
            catch (Exception exp)
            {
                String s = exp.Message.ToString();
                var page = Application.Current?.MainPage;
                if (page != null) await page.DisplayAlert("Error", s, "OK");
                return;
            }
            finally
            {
                IsBusy = false; PassListItemValueToBasePageCommand.ChangeCanExecute();
            }
        }
    }
}
