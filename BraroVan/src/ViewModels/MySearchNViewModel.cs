/*
 * Runs a keyword search through a data service and exposes the results as a bindable collection.
 * It can also hand a chosen result back to a parent view model and close the modal page.
 * ExecuteOnSearchCommand builds a search request from the entered text, awaits the service and
 * replaces SearchResultCollection with the results. ExecutePassListItemValueToBasePageCommand
 * passes the selected item to ParentViewModel and then pops the modal page. Both handlers check
 * and set the base IsBusy flag, so a call made while either one is running returns without doing
 * anything.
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
    public class MySearchNViewModel : BaseViewModel
    {

        private ObservableCollection<obSearch> searchResultCollection;

        /// <summary>
        /// The setter replaces the whole collection and raises one change notification, so bound
        /// lists rebind to the new set instead of receiving per-item updates.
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
        /// The base gets null navigation and event aggregator. The selection handler still calls
        /// this.Navigation.PopModalAsync, so the caller has to provide navigation for that step to
        /// work.
        /// </summary>
        public MySearchNViewModel(BaseViewModel _parentViewModel=null) : base(navigation:null,eventAggregator:null)
        {
            if (_parentViewModel != null) { ParentViewModel = _parentViewModel; }
            
            _DataService = new DataServiceSearch();
            NoOfSearches = 0;
        }

        /// <summary>
        /// This stays null when no parent is given. A selection then throws inside the try, and the
        /// catch reports it as an alert.
        /// </summary>
        public BaseViewModel ParentViewModel;
        Command onSearchCommand;
        public Command OnSearchCommand => onSearchCommand ?? (onSearchCommand = new Command<object>(ExecuteOnSearchCommand));

        public async void ExecuteOnSearchCommand(object obj)
        {
            // The counter goes up before the busy check, so it counts every call, including ones
            // dropped while busy or rejected because the text is too short.
            NoOfSearches++;
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // A null argument returns early, and finally still clears IsBusy.
                if (obj == null) {  return;  }
                // Text of one or two characters is ignored and the previous results stay, for
                // example "ab". Empty text does not meet the length test, so it goes on to be
                // searched.
                if (obj.ToString() != null && obj.ToString() != "" && obj.ToString().Length < 3) { return; }
                
                obSearch obSearch = new obSearch();
                obSearch.SearchKeyword = obj.ToString();
                // A nonzero constant limits the search to categories, and zero searches all item
                // types.
                if (Constants.WEB_SEARCH_ONLY_CATEGORY !=0)
                {
                    obSearch.SearchItemType =SearchItemType.Category;
                }
                else
                {
                    obSearch.SearchItemType = SearchItemType.All;
                }
                SearchResultCollection = new ObservableCollection<obSearch>(await _DataService.GetSearchResult(obSearch));
            }
            catch (Exception exp)
            {
                String s = exp.Message.ToString();
                // On failure the results are replaced with an empty collection, so stale results
                // are not left showing next to the error alert.
                SearchResultCollection = new ObservableCollection<obSearch>();
                await Application.Current.MainPage.DisplayAlert("Search", "The search could not be completed: " + s, "OK");
                return;               
            }
            finally
            {
                IsBusy = false;
            }
        }


        Command passListItemValueToBasePageCommand;
        public Command PassListItemValueToBasePageCommand => passListItemValueToBasePageCommand ?? (passListItemValueToBasePageCommand = new Command<object>(ExecutePassListItemValueToBasePageCommand));

        /// <summary>
        /// The parent is told about the selection before the modal page is popped. A parameter that
        /// is not an obSearch throws on the cast, and the catch reports it.
        /// </summary>
        private async void ExecutePassListItemValueToBasePageCommand(object inobj)
        {
            if (IsBusy) return;
            IsBusy = true;
            PassListItemValueToBasePageCommand.ChangeCanExecute();
            try
            {
                obSearch tag_obSearch = (obSearch)inobj;
                ParentViewModel.OnValueReceivedFromPushedPage(tag_obSearch);
                await this.Navigation.PopModalAsync();

                
            }
            catch (Exception exp)
            {
                String s = exp.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Search", "The selection could not be applied: " + s, "OK");
                return;
            }
            finally
            {
                IsBusy = false; PassListItemValueToBasePageCommand.ChangeCanExecute();
            }
        }
    }
}
