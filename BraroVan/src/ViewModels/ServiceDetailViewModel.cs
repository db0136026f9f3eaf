/*
 * Shows one catalog item's detail. The constructor stores the item and at once runs the load
 * command, which fetches the full description by the item's Id and copies it onto that same item
 * object. A second command opens a message form for the item on the Detail navigation stack of the
 * root MasterDetailPage. Both commands check and set the shared IsBusy flag, so one cannot start
 * while the other runs. The per-kind loading flags stay raised only while a fetch is in progress,
 * to drive activity indicators.
 */
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using BraroVan.ViewModels.Experts;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BraroVan.classes;
using Xamarin.Forms;
using BraroVan.Helpers;
using BraroVan.Pages;
using BraroVan.Pages.Base;

namespace BraroVan.ViewModels
{
    public class ServiceDetailViewModel : BaseViewModel
    {

        public string Name => "Service Detail";

        /// <summary>
        /// The getter falls back to "Pujas" when the base title is null. The constructor sets
        /// "Reading", so the fallback shows only if the title is later set to null.
        /// </summary>
        public string Title
        {
            get => base.Title ?? "Pujas";
            set => base.Title = value;
        }

        private bool isLoadingDataOnLoad;

        private bool isLoadingMoreData;
        private bool isMoreDataExist;

        private bool isBriefDescriptionVisible;

        private Item catalogService;
        private readonly IDataService _DataService;
        public EventAggregator eventAggregator;
        /// <summary>
        /// The load writes Description into the existing object rather than replacing it, so this
        /// setter's notification does not fire for that change.
        /// </summary>
        public Item CatalogService
        {
            get => catalogService;
            set
            {
                catalogService = value;
                OnPropertyChanged(nameof(CatalogService));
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
        /// Unlike the flags above, this setter raises no change notification, and nothing in this
        /// class assigns it.
        /// </summary>
        public bool IsMoreDataExist
        {
            get { return isMoreDataExist; }
            set { isMoreDataExist = value; }
        }


        public bool IsBriefDescriptionVisible
        {
            get { return isBriefDescriptionVisible; }
            set { isBriefDescriptionVisible = value; OnPropertyChanged("IsBriefDescriptionVisible"); }
        }

        public ServiceDetailViewModel(INavigation navigation, Item _CatalogService) : base(navigation, eventAggregator: null )
        {
            Navigation = navigation;
            CatalogService = new Item();
            CatalogService = _CatalogService;
            Title = "Reading";
            _DataService = new DataService();
            
            // The handler is async void, so Execute returns at the first await and the constructor
            // finishes before the description arrives.
            LoadServiceDetailCommand.Execute(LoadDataTypeLocal.OnLoad);
        }

        Command _LoadServiceDetailCommand;
        public Command LoadServiceDetailCommand => _LoadServiceDetailCommand ?? (_LoadServiceDetailCommand = new Command<LoadDataTypeLocal>(ExecuteLoadServiceDetailCommand));


        private async void ExecuteLoadServiceDetailCommand(LoadDataTypeLocal loadDataType)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            LoadServiceDetailCommand.ChangeCanExecute();

            // OnLoad and More each raise their own indicator, and any other value raises neither.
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
                // A null CatalogService, or an Id that Convert.ToInt64 cannot convert, throws
                // inside the try and is shown as an error alert.
                Item CatalogServiceDetail = await _DataService.GetServiceDetailAsync(Convert.ToInt64(CatalogService.Id));
                CatalogService.Description = CatalogServiceDetail.Description;
                // The brief description is hidden only after the full one has loaded, so a failed
                // load leaves that flag unchanged.
                IsBriefDescriptionVisible = false;
            }
            catch (Exception exp)
            {
                String s = exp.Message.ToString();
                if (Application.Current?.MainPage != null)
                    await Application.Current.MainPage.DisplayAlert("Error", s, "OK");
                // Returning from the catch still runs finally, which clears IsBusy and whichever
                // loading indicator was raised.
                return;
            }
            finally
            {
                IsBusy = false;
                LoadServiceDetailCommand.ChangeCanExecute();
                if (loadDataType == LoadDataTypeLocal.OnLoad)
                {
                    IsLoadingDataOnLoad = false;
                }
                if (loadDataType == LoadDataTypeLocal.More)
                {
                    IsLoadingMoreData = false;
                }

            }
        }

        Command redirectToMessageFormCommand;
        public Command RedirectToMessageFormCommand => redirectToMessageFormCommand ?? (redirectToMessageFormCommand = new Command(ExecuteRedirectToMessageFormCommand));

        private async void ExecuteRedirectToMessageFormCommand()
        {
            if (IsBusy) return;
            IsBusy = true;
            RedirectToMessageFormCommand.ChangeCanExecute();

            try
            {
                MainViewIconVisibility _MainViewIconVisibility = new MainViewIconVisibility();
                _MainViewIconVisibility.IsBackButtonVisible = true;
                _MainViewIconVisibility.IsMenuIconVisible = false;
                _MainViewIconVisibility.IsOnPageMenuBarVisible = false;
                // The form is pushed onto the Detail navigation stack of the root
                // MasterDetailPage. If MainPage is any other page type, the cast throws and the
                // catch below reports it to the user.
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new MessageFormPage { BindingContext = new MessageFormViewModel(Navigation, CatalogService) { Navigation = this.Navigation } });
            }
            catch(Exception exp)
            {
                String s = exp.Message.ToString();
                if (Application.Current?.MainPage != null)
                    await Application.Current.MainPage.DisplayAlert("Error", s, "OK");
                return;
            }
            finally
            {
                IsBusy = false; RedirectToMessageFormCommand.ChangeCanExecute();
            }
        }


    }
}
