/*
 * Builds the list of country calling codes for a picker page and reports the user's choice back to
 * the view model that opened it. The constructor creates an empty list and immediately runs the
 * load command. That command reads an embedded XML resource into obCountry entries, pins a few
 * countries and a placeholder entry to the top, and marks the current selection. Choosing a
 * country goes through OnCountrySelectedCommand, which flags it, hands it to ParentViewModel and
 * raises ClosePageEvent; closing without a choice only raises ClosePageEvent. The page reacts
 * through the four Action events, and the commands share the IsBusy flag to ignore calls made
 * while another is running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using BraroVan.Models;
using BraroVan.Pages.Chat;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class CountryCodesListViewModel : BaseViewModel
    {
		public string Name => "Country Codes";

        List<obCountry> listCountry;
        public List<obCountry> ListCountry
        {
            get { return listCountry; }
            set { listCountry = value; OnPropertyChanged("ListCountry"); }
        }
        obCountry selectedCountry;
        public obCountry SelectedCountry
        {
            get { return selectedCountry; }
            set { selectedCountry = value; OnPropertyChanged("SelectedCountry"); }
        }

        /// <summary>
        /// Latch for CloseCountryListCommand: once set true it stays true, so each later close
        /// request returns at the first check.
        /// </summary>
        public bool IsPopAsyncInitiated = false;
        /// <summary>
        /// Receives the chosen country through OnValueReceivedFromPushedPage, so it must be
        /// non-null by the time a country is selected.
        /// </summary>
        public BaseViewModel ParentViewModel;
        private DataService _DataService;

        /// <summary>
        /// To be used for Gettting Country Calling Codes
        /// </summary>
        /// <param name="_SelectedCountry"></param>
        /// <param name="bv"></param>
        public CountryCodesListViewModel(obCountry _SelectedCountry, BaseViewModel bv) : base()
        {
            Title = "Select a Country";
            ParentViewModel = bv;
            ListCountry = new List<obCountry>();
            if (_SelectedCountry != null)
            {
                SelectedCountry = _SelectedCountry;
            }
            _DataService = new DataService();
            // InitializeCountryList contains no await, so this load runs to completion inside the
            // constructor, before the caller gets the instance.
            LoadCountriesCommand.Execute(null);
        }

        #region -- Public events --

        public event Action HideCountriesPanelEvent;
        public event Action ShowCountriesPanelEvent;
        public event Action ReinitiateListViewItemsSourceEvent;
        public event Action ClosePageEvent;

        #endregion

        #region -- LoadCountriesCommand --
		
        Command loadCountriesCommand;
        public Command LoadCountriesCommand => loadCountriesCommand ?? (loadCountriesCommand = new Command(ExecuteLoadCountriesCommand));

        async void ExecuteLoadCountriesCommand()
        {
            // IsBusy is shared across this view model's commands, so a load started while a
            // selection or close is running is dropped.
            if (IsBusy)
                return;
			
            IsBusy = true;
            LoadCountriesCommand.ChangeCanExecute();

            try
            {
                await InitializeCountryList();
                obCountry countryViewModel;
                if (SelectedCountry != null)
                {
                    // Matches by ISO rather than by reference, so a country object passed in from
                    // another page still finds its entry; the lookup hits the pinned copy first,
                    // which is the same object as its entry further down.
                    countryViewModel = ListCountry.FirstOrDefault(vm => vm.ISO == SelectedCountry.ISO);
                }
                else
                {
                    // With no incoming selection the default is the entry whose ISO is "IN"; if
                    // none exists, no list entry is flagged.
                    countryViewModel = ListCountry.FirstOrDefault(vm => vm.ISO == "IN");
                }
                // Both the passed-in object and the matched list entry are flagged, since they can
                // be different instances with the same ISO.
                if (SelectedCountry != null)
                    SelectedCountry.IsSelected = true;
                if (countryViewModel != null)
                    countryViewModel.IsSelected = true;
                ShowCountriesPanelEvent?.Invoke();
                ReinitiateListViewItemsSourceEvent?.Invoke();
            }
            catch (Exception ex)
            {
                // Failures are only written to debug output; the finally block still clears IsBusy
                // and raises the list notification.
                System.Diagnostics.Debug.WriteLine(ex);
                return;
            }
            finally
            {
                IsBusy = false;
                LoadCountriesCommand.ChangeCanExecute();
                // Add and Insert on a List raise no change notification, so the binding is told
                // here that ListCountry changed.
                OnPropertyChanged("ListCountry");
            }
        }

        /// <summary>
        /// Appends to the existing ListCountry without clearing it. Each string-array element
        /// becomes one country: its first item is Code, the second Name, the third ISO; further
        /// items are ignored and missing ones leave those fields unset. For example, items "a",
        /// "b", "c" give Code "a", Name "b", ISO "c".
        /// </summary>
        private async Task<bool> InitializeCountryList()
        {
            // The XML is an embedded resource in the assembly that contains EditProfileViewModel,
            // looked up by its exact manifest name.
            var assembly = typeof(EditProfileViewModel).GetTypeInfo().Assembly;
            XDocument xdoc = new XDocument();
            using (var stream = assembly.GetManifestResourceStream("BraroVan.Resources.CountryCodes.ctrycallingcodes.xml"))
            {
                xdoc = XDocument.Load(stream);
            }
            foreach (var xeElement in xdoc.Descendants("string-array"))
            {
                obCountry country = new obCountry();
                int itemIndex = 0;
                foreach (var xeItem in xeElement.Elements("item"))
                {
                    itemIndex++;
                    string data = xeItem.Value;
                    if (itemIndex == 1)
                    {
                        country.Code = data;
                    }
                    else if (itemIndex == 2)
                    {
                        country.Name = data;
                    }
                    else if (itemIndex == 3)
                    {
                        country.ISO = data;
                    }
                }
                ListCountry.Add(country);
            }
            // A placeholder entry with IsRealItem false goes to index 0 first, so the pinned
            // countries inserted next sit above it.
            obCountry countryViewModel = new obCountry();
            countryViewModel.ISO = "DUMMY";
            countryViewModel.Code = "DUMMY";
            countryViewModel.Name = "DUMMY";
            countryViewModel.IsRealItem = false;
            ListCountry.Insert(0, countryViewModel);
            // Each insert goes to index 0, so the final head order is IN, US, CA, GB, placeholder,
            // then the full XML list. These are the same objects as their later entries, so those
            // countries appear twice; if an ISO is absent, FirstOrDefault gives null and a null
            // entry is inserted.
            ListCountry.Insert(0, ListCountry.FirstOrDefault(vm => vm.ISO == "GB"));
            ListCountry.Insert(0, ListCountry.FirstOrDefault(vm => vm.ISO == "CA"));
            ListCountry.Insert(0, ListCountry.FirstOrDefault(vm => vm.ISO == "US"));
            ListCountry.Insert(0, ListCountry.FirstOrDefault(vm => vm.ISO == "IN"));

            return true;
        }
        #endregion

        #region -- OnCountrySelectedCommand --
		
        Command onCountrySelectedCommand;
        public Command OnCountrySelectedCommand => onCountrySelectedCommand ?? (onCountrySelectedCommand = new Command<obCountry>(ExecuteOnCountrySelectedCommand));

        /// <summary>
        /// Clears IsSelected on every entry whose ISO differs from the chosen one and sets it on
        /// those that match, which covers both the pinned and the regular position of a country.
        /// </summary>
        async void ExecuteOnCountrySelectedCommand(obCountry _obCountry)
        {
            if (IsBusy)
                return; 
			
            IsBusy = true;
            OnCountrySelectedCommand.ChangeCanExecute();
            try
            {
                foreach (obCountry item in ListCountry)
                {
                    if (item.ISO == _obCountry.ISO)
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                // Also flags the argument itself, in case it is not an instance held in
                // ListCountry.
                _obCountry.IsSelected = true;
                SelectedCountry = _obCountry;
                // The parent receives the choice before ClosePageEvent asks the page to close. A
                // null argument, a null list entry or a null ParentViewModel throws before this
                // point finishes and is swallowed, so nothing is reported and the page stays open.
                ParentViewModel.OnValueReceivedFromPushedPage(SelectedCountry);
                ClosePageEvent?.Invoke();
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                IsBusy = false;
                OnCountrySelectedCommand.ChangeCanExecute();
            }
        }
        #endregion

        #region -- CloseCountryListCommand --
        Command closeCountryListCommand;
        public Command CloseCountryListCommand => closeCountryListCommand ?? (closeCountryListCommand = new Command(ExecuteCloseCountryListCommand));

        async void ExecuteCloseCountryListCommand()
        {
            if (IsPopAsyncInitiated)
                return;
            IsPopAsyncInitiated = true;
            if (IsBusy)
                return;
			
            IsBusy = true;
            CloseCountryListCommand.ChangeCanExecute();

            try
            {
                // Closing only raises the event; the parent is not called, so no country is
                // reported back.
                ClosePageEvent?.Invoke();
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                IsBusy = false;
                CloseCountryListCommand.ChangeCanExecute();
            }
        }
        #endregion
    }

}
