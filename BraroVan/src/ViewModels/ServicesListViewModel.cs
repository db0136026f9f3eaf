/*
 * Lists the services of one expert in pages of 20. The constructor starts the first load, and each
 * later load asks for items beginning at the current list count and appends what comes back. A
 * flag records whether a completed fetch left the list empty. Another command copies the expert's
 * image and screen name onto the tapped item and pushes a message form for it onto the root
 * MasterDetailPage's Detail stack. The commands share IsBusy, so a tap or a load is dropped while
 * another one runs. A private handler picks UniformGridColumns from the window width.
 */
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using BraroVan.ViewModels.Experts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BraroVan.classes;
using Xamarin.Forms;
using BraroVan.Helpers;
using BraroVan.Pages;

namespace BraroVan.ViewModels
{
    public class ServicesListViewModel : BaseViewModel
    {

        public string Name => "Services List";

        public string Title
        {
            get => base.Title ?? "Pujas";
            set => base.Title = value;
        }

        private ObservableCollection<Item> servicesList;

        private bool isLoadingDataOnLoad;

        private bool isLoadingMoreData;
        private bool isMoreDataExist;

        private bool isServicesListCountZero;

        /// <summary>
        /// The grid starts at one column until the width handler changes it.
        /// </summary>
        private byte uniformGridColumns = 1;

        private Expert catalogExpert;
        private readonly IDataService _DataService;
        public EventAggregator eventAggregator;
        public ObservableCollection<Item> ServicesList
        {
            get => servicesList;
            set
            {
                servicesList = value;
                OnPropertyChanged(nameof(ServicesList));
            }
        }
        public bool NeedsRefresh { get; set; }

        public bool IsLoadingDataOnLoad
        {
            get { return isLoadingDataOnLoad; }
            set { isLoadingDataOnLoad = value; OnPropertyChanged("IsLoadingDataOnLoad"); }
        }

        public bool IsLoadingMoreData 
        {
            get { return isLoadingMoreData; }
            set { isLoadingMoreData = value; OnPropertyChanged("IsLoadingMoreData"); }
        }

        /// <summary>
        /// No change notification is raised here. The constructor sets it to true, and nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool IsMoreDataExist
        {
            get { return isMoreDataExist; }
            set { isMoreDataExist = value; }
        }

        //UniformGrid Columns
        public byte UniformGridColumns
        {
            get { return uniformGridColumns; }
            set { uniformGridColumns = value; OnPropertyChanged("UniformGridColumns"); }
        }


        /// <summary>
        /// This is updated only after a fetch that succeeded, so a failed fetch leaves the previous
        /// empty-state value showing.
        /// </summary>
        public bool IsServicesListCountZero
        {
            get { return isServicesListCountZero; }
            set { isServicesListCountZero = value; OnPropertyChanged("IsServicesListCountZero"); }
        }

        public Expert CatalogExpert
        {
            get => catalogExpert;
            set
            {
                catalogExpert = value;
                OnPropertyChanged(nameof(CatalogExpert));
            }
        }
        
        public ServicesListViewModel(INavigation navigation, Expert _ExpertCatalog) : base(navigation, eventAggregator: null )
        {
            Navigation = navigation;
            CatalogExpert = _ExpertCatalog;
            Title = "Personalized Readings";
            ServicesList = new ObservableCollection<Item>();
            _DataService = new DataService();

            // Skips the first load when IsInitialized is already true. Otherwise it requests the
            // first page and then sets the flag.
            if (IsInitialized) { return; }
           
            IsMoreDataExist = true;
            
            // Execute returns at the handler's first await, so IsInitialized is set before the
            // first page arrives.
            LoadServicesExpertCommand.Execute(LoadDataTypeLocal.OnLoad);
            IsInitialized = true;

        }

        /// <summary>
        /// The thresholds are inclusive: 1000 or more gives three columns, 500 to 999 gives two,
        /// and anything below gives one. For example, 1200 gives 3, 700 gives 2 and 320 gives 1.
        /// Assigning only on a change avoids redundant notifications.
        /// </summary>
        private void HandleWindowWidthChange(double width)
        {
            if (width >= 1000)
            {
                if (UniformGridColumns != 3) UniformGridColumns = 3;
            }
            else if (width >= 500)
            {
                if (UniformGridColumns != 2) UniformGridColumns = 2;
            }
            else
            {
                if (UniformGridColumns != 1) UniformGridColumns = 1;
            }
        }

        Command _LoadServicesExpertCommand;
        public Command LoadServicesExpertCommand => _LoadServicesExpertCommand ?? (_LoadServicesExpertCommand = new Command<LoadDataTypeLocal>(ExecuteLoadServicesExpertCommand));


        private async void ExecuteLoadServicesExpertCommand(LoadDataTypeLocal loadDataType)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // Records whether the service call returned, so finally can tell an empty result apart
            // from a failure.
            Boolean IsDataFetched = false;
            LoadServicesExpertCommand.ChangeCanExecute();

            if (loadDataType == LoadDataTypeLocal.OnLoad)
            {
                IsLoadingDataOnLoad = true;
            }
            if (loadDataType == LoadDataTypeLocal.More)
            {
                IsLoadingMoreData = true;
            }
            
            try
            {

                // The offset is the current list length and the page size is 20. For example,
                // after two full pages the next request starts at 40. A null CatalogExpert or an
                // unconvertible Id throws here and is caught below.
                var catalogServicesList = new ObservableCollection<Item>(await _DataService.ReadServicesExpertAsync(Convert.ToInt32(CatalogExpert.Id), ServicesList.Count, 20));

                IsDataFetched = true;

                // Items are added one by one to the existing collection, so the bound list
                // receives an Add notification for each item instead of a rebind.
                foreach (Item service in catalogServicesList)
                {
                    ServicesList.Add(service);
                }
            }
            catch (Exception exp)
            {
                String s = exp.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "The readings could not be loaded. Please try again.", "OK");
                // Returning from the catch still runs finally, which clears the busy and loading
                // flags.
                return;
            }
            finally
            {
                IsBusy = false;
                LoadServicesExpertCommand.ChangeCanExecute();
                if (loadDataType == LoadDataTypeLocal.OnLoad)
                {
                    IsLoadingDataOnLoad = false;
                }
                if (loadDataType == LoadDataTypeLocal.More)
                {
                    IsLoadingMoreData = false;
                }
                

                // A failed first load leaves the count at 0 with IsDataFetched false, so the empty
                // state is not shown. A successful load that returns no items sets it to true.
                if (ServicesList.Count == 0)
                {
                    
                    if (IsDataFetched)
                    {
                        IsServicesListCountZero = true;
                    }
                }
                else if (ServicesList.Count > 0 && IsDataFetched != false)
                {
                    IsServicesListCountZero = false;
                }
            }
        }

        Command redirectToMessageFormCommand;
        /// <summary>
        /// The Command&lt;object&gt; hands the bound command parameter to the handler, which casts
        /// it to Item.
        /// </summary>
        public Command RedirectToMessageFormCommand => redirectToMessageFormCommand ?? (redirectToMessageFormCommand = new Command<object>(ExecuteRedirectToMessageFormCommand));

        private async void ExecuteRedirectToMessageFormCommand(object parameter)
        {
            if (IsBusy) return;
            IsBusy = true;
            // The passed object itself gets the expert's image URL and screen name, so the message
            // form built from it carries the supplier details.
            Item _Service = (Item)parameter;
            _Service.ImageUrlSupplier = CatalogExpert.ImageUrl;
            _Service.ScreenNameSupplier = CatalogExpert.ScreenName;
            RedirectToMessageFormCommand.ChangeCanExecute();

            try
            {
                MainViewIconVisibility _MainViewIconVisibility = new MainViewIconVisibility();
                _MainViewIconVisibility.IsBackButtonVisible = true;
                _MainViewIconVisibility.IsMenuIconVisible = false;
                _MainViewIconVisibility.IsOnPageMenuBarVisible = false;
                // The form is pushed onto the Detail stack of the root MasterDetailPage. Any other
                // MainPage type makes the cast throw, and the catch below reports it.
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new MessageFormPage { BindingContext = new MessageFormViewModel(Navigation,_Service) { Navigation = this.Navigation } });
            }
            catch(Exception exp)
            {
                String s = exp.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "The message form could not be opened. Please try again.", "OK");
                return;
            }
            finally
            {
                IsBusy = false; RedirectToMessageFormCommand.ChangeCanExecute();
            }
        }

        Command redirectToServicesCommand;
        public Command RedirectToServicesCommand => redirectToServicesCommand ?? (redirectToServicesCommand = new Command<object>(ExecuteRedirectToServicesCommand));

        private async void ExecuteRedirectToServicesCommand(object parameter)
        {
            if (IsBusy) return;
            IsBusy = true;

            RedirectToServicesCommand.ChangeCanExecute();

            try
            {
               
            }
            finally
            {
                IsBusy = false; RedirectToServicesCommand.ChangeCanExecute();
            }
        }


    }
}
