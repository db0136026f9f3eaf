/*
 * Lists the puja items of one category and loads them into ServicesList in pages of 20. The
 * constructor stores the category, takes the title from its NameTwisted value and starts
 * LoadServicesPujaCommand, which appends each page after the items already held.
 * RedirectToMessageFormCommand takes an item as its parameter and opens a message form for it on
 * the master-detail page's detail stack. Both commands share the base IsBusy flag, so either is
 * ignored while the other is running.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using System.Diagnostics;
using BraroVan.Models;
using BraroVan.Statics;
using BraroVan.ViewModels.Experts;
using BraroVan.Services;
using BraroVan.Pages;
using BraroVan.Helpers;
using BraroVan.classes;

namespace BraroVan.ViewModels
{
	public class PujasListViewModel : Base.BaseViewModel
	{
		private readonly IDataService _DataService;
		#region MEMBERS
		ObservableCollection<Item> servicesList;
		bool isLoadingDataOnLoad;
		bool isLoadingMoreData;
		bool isMoreDataExist;
        /// <summary>
        /// Starts at 2; HandleWindowWidthChange keeps it at 2 or 3 based on width and item count.
        /// </summary>
        private int uniformGridColumns = 2;
		Category pujaCategoryCatalog;
		public EventAggregator eventAggregator;
		#endregion


		#region PUBLIC PROPERTIES
		/// <summary>
		/// Gets the Name property
		/// </summary>
		public string Name
		{
			get
			{
				return "Pujas List";
			}
		}
		/// <summary>
		/// Gets or Sets the Title property
		/// </summary>
		public override string Title
		{
			get
			{
				return base.Title ?? "Pujas";
			}
			set
			{
				base.Title = value;
			}
		}

		public ObservableCollection<Item> ServicesList
		{
			get
			{
				return servicesList;
			}
			set
			{
				servicesList = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Flag to reload data on appear
		/// </summary>
		public bool NeedsRefresh { get; set; }
		public bool IsLoadingDataOnLoad
		{
			get
			{
				return isLoadingDataOnLoad;
			}
			set
			{
				isLoadingDataOnLoad = value;
				OnPropertyChanged();
			}
		}
		public bool IsLoadingMoreData
		{
			get
			{
				return isLoadingMoreData;
			}
			set
			{
				isLoadingMoreData = value;
				OnPropertyChanged();
			}
		}
		public bool IsMoreDataExist
		{
			get
			{
				return isMoreDataExist;
			}
			set
			{
				isMoreDataExist = value;
			}
		}
		public int UniformGridColumns
		{
			get
			{
				return uniformGridColumns;
			}
			set
			{
				uniformGridColumns = value;
				OnPropertyChanged();
			}
		}
		public Category PujaCategoryCatalog
		{
			get
			{
				return pujaCategoryCatalog;
			}
			set
			{
				pujaCategoryCatalog = value;
				OnPropertyChanged();
			}
		}
		#endregion
		#region CONSTRUCTOR
		public PujasListViewModel(INavigation navigation, Category _PujaCategoryCatalog) : base(navigation)
		{
			Navigation = navigation;
			// _PujaCategoryCatalog must not be null: its NameTwisted is read here, and its Id is
			// read during loading.
			Title = _PujaCategoryCatalog.NameTwisted;
			PujaCategoryCatalog = _PujaCategoryCatalog;
			// Created before the load below, because the command uses ServicesList.Count as the
			// starting position.
			ServicesList = new ObservableCollection<Item>();
			_DataService = new DataService();

			if (IsInitialized)
				return;

			IsMoreDataExist = true;
			// The handler is async void, so this only starts the fetch, and IsInitialized is set
			// while the request may still be pending.
			LoadServicesPujaCommand.Execute(LoadDataTypeLocal.OnLoad);
			IsInitialized = true;
		}
		private void HandleWindowWidthChange(double width)
		{
			// Three columns at 1000 or wider. Between 800 and 999 it is three only when at least 3
			// items are loaded, otherwise two, and below 800 it is always two. For example, width
			// 900 with 2 items gives 2, and with 5 items gives 3.
			if (width >= 1000)
			{
				if (UniformGridColumns != 3)
				{
					UniformGridColumns = 3;
				}
			}
			else if (width >= 800)
			{
				if (ServicesList.Count >= 3)
				{
					if (UniformGridColumns != 3)
					{
						UniformGridColumns = 3;
					}
				}
				else if (ServicesList.Count == 2)
				{
					if (UniformGridColumns != 2)
					{
						UniformGridColumns = 2;
					}
				}
				else
				{
					// Unlike the guarded branches, this assigns even when the value is already 2,
					// so a change notification is raised each time.
					UniformGridColumns = 2;
				}
			}
			else if (ServicesList.Count >= 2)
			{
				if (UniformGridColumns != 2)
				{
					UniformGridColumns = 2;
				}
			}
			else
			{
				UniformGridColumns = 2;
			}
		}
		#endregion
		#region LOAD SERVICES PUJA COMMAND
		Command _LoadServicesPujaCommand;
		public Command LoadServicesPujaCommand
		{
			get
			{
				return _LoadServicesPujaCommand ?? (_LoadServicesPujaCommand = new Command<LoadDataTypeLocal>(
				ExecuteLoadServicesPujaCommand));
			}
		}
		private async void ExecuteLoadServicesPujaCommand(LoadDataTypeLocal loadDataType)
		{
			if (IsBusy)
				return;

			IsBusy = true;
			LoadServicesPujaCommand.ChangeCanExecute();
			if (loadDataType == LoadDataTypeLocal.OnLoad)
				IsLoadingDataOnLoad = true;
			if (loadDataType == LoadDataTypeLocal.More)
				IsLoadingMoreData = true;
			try
			{
				// The category Id goes through Convert.ToInt32, and the count of items held is the
				// starting position. With 20 items loaded the call passes 20 and 20, and the
				// returned items are appended, so ServicesList only grows.
				var services = new ObservableCollection<Item>(await _DataService.ReadServicesPujaAsync(Convert.ToInt32(PujaCategoryCatalog.Id), ServicesList.Count, 20));
				foreach (Item service in services)
				{
					ServicesList.Add(service);
				}
			}
			catch (Exception exc)
			{
				Debug.WriteLine(exc.Message.ToString());
				// Shows a fixed message rather than the exception text, and only when a main page
				// exists; items already loaded are kept.
				if (Application.Current?.MainPage != null)
					await Application.Current.MainPage.DisplayAlert("Error", "Unable to load pujas. Please try again.", "OK");
			}
			finally
			{
				IsBusy = false;
				LoadServicesPujaCommand.ChangeCanExecute();
				if (loadDataType == LoadDataTypeLocal.OnLoad)
					IsLoadingDataOnLoad = false;
				if (loadDataType == LoadDataTypeLocal.More)
					IsLoadingMoreData = false;
			}
		}
		#endregion
		#region REDIRECT TO MESSAGE FORM PAGE COMMAND
		Command redirectToMessageFormCommand;
		public Command RedirectToMessageFormCommand
		{
			get
			{
				return redirectToMessageFormCommand ?? (redirectToMessageFormCommand = new Command(ExecuteRedirectToMessageFormCommand));
			}
		}
		private async void ExecuteRedirectToMessageFormCommand(object parameter)
		{
			if (IsBusy)
				return;

			IsBusy = true;
			// The command parameter is expected to be the Item the form is about.
			Item SelectedCatalogService = (Item)parameter;

			RedirectToMessageFormCommand.ChangeCanExecute();

			try
			{
				MainViewIconVisibility _MainView = new MainViewIconVisibility();
				_MainView.IsBackButtonVisible = true;
				_MainView.IsMenuIconVisible = false;
				_MainView.IsOnPageMenuBarVisible = false;
				// Pushes onto the Detail page's stack of the master-detail root, so if MainPage is
				// another page type the cast throws and the catch shows an alert.
				await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new MessageFormPage { BindingContext = new MessageFormViewModel(Navigation, SelectedCatalogService) { Navigation = Navigation } });
			}
			catch (Exception exc)
			{
				Debug.WriteLine(exc.Message.ToString());
				await Application.Current.MainPage.DisplayAlert("Error", "The message form could not be opened. Please try again.", "OK");
			}
			finally
			{
				IsBusy = false;
				RedirectToMessageFormCommand.ChangeCanExecute();
			}
		}

		#endregion
	}


}
