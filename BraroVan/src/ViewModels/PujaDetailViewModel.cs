/*
 * Shows one puja item. The constructor takes the item passed in, uses its Name as the title and
 * starts LoadServiceDetailCommand, which fetches the full record by Id and replaces CatalogService
 * with it. The visibility flags for the bottom notes and the brief description are set from the
 * fetched record. RedirectToMessageFormCommand opens a message form for the current item. Both
 * commands share the base IsBusy flag, so one is ignored while the other runs.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroVan.Models;
using BraroVan.Statics;
using BraroVan.Services;
using BraroVan.Helpers;
using BraroVan.classes;
using System.Diagnostics;
using BraroVan.ViewModels.Experts;
using BraroVan.Pages;

namespace BraroVan.ViewModels
{
	public class PujaDetailViewModel : Base.BaseViewModel
	{
		private readonly IDataService _DataService;
		#region MEMBERS
		/// <summary>
		/// Holds the item passed in, then the fuller copy from GetServiceDetailAsync once loading
		/// succeeds.
		/// </summary>
		Item catalogService;
		bool isLoadingDataOnLoad;
		bool isLoadingMoreData;
		/// <summary>
		/// Set true only after a detail fetch succeeds; a failed fetch leaves it false.
		/// </summary>
		bool isPageLoadingCompleted;
		bool isMoreDataExist;
		bool isBottomNoteVisible;
		bool isBriefDescriptionVisible;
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
				return "Puja Detail";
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

		public Item CatalogService
		{
			get
			{
				return catalogService;
			}
			set
			{
				catalogService = value;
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
		public bool IsPageLoadingCompleted
		{
			get
			{
				return isPageLoadingCompleted;
			}
			set
			{
				isPageLoadingCompleted = value;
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
		public bool IsBottomNoteVisible
		{
			get
			{
				return isBottomNoteVisible;
			}
			set
			{
				isBottomNoteVisible = value;
				OnPropertyChanged();
			}
		}
		public bool IsBriefDescriptionVisible
		{
			get
			{
				return isBriefDescriptionVisible;
			}
			set
			{
				isBriefDescriptionVisible = value;
				OnPropertyChanged();
			}
		}
		#endregion
		#region CONSTRUCTOR
		/// <summary>
		/// _CatalogService must not be null, since its Name is read at once.
		/// </summary>
		public PujaDetailViewModel(INavigation navigation, Item _CatalogService) : base()
		{
			Navigation = navigation;
			Title = _CatalogService.Name;
			CatalogService = _CatalogService;
			_DataService = new DataService();
			// Not awaited; it only starts the command, whose async void handler keeps running
			// after the constructor returns.
			OnViewModelLoad();
		}
		#endregion
		#region ON VIEW MODEL LOAD
		private async Task OnViewModelLoad()
		{
			LoadServiceDetailCommand.Execute(LoadDataTypeLocal.OnLoad);
		}
		#endregion
		#region LOAD SERVICE DETAIL COMMAND
		Command _LoadServiceDetailCommand;
		public Command LoadServiceDetailCommand
		{
			get
			{
				return _LoadServiceDetailCommand ?? (_LoadServiceDetailCommand = new Command<LoadDataTypeLocal>(
				ExecuteLoadServiceDetailCommand));
			}
		}
		private async void ExecuteLoadServiceDetailCommand(LoadDataTypeLocal loadDataType)
		{

			if (IsBusy)
				return;

			IsBusy = true;
			LoadServiceDetailCommand.ChangeCanExecute();
			if (loadDataType == LoadDataTypeLocal.OnLoad)
				IsLoadingDataOnLoad = true;
			if (loadDataType == LoadDataTypeLocal.More)
				IsLoadingMoreData = true;
			try
			{
				// The Id goes through Convert.ToInt64, so a value it cannot convert throws here
				// and lands in the catch, which shows the exception message.
				Item tempData = await _DataService.GetServiceDetailAsync(Convert.ToInt64(CatalogService.Id));
				var description = tempData.Description;
				CatalogService = tempData;
				// The constructor already took the passed item's Name, so this only fills the
				// title when that name was null or empty.
				if (Title == null || Title == "")
				{
					Title = CatalogService.Name;
				}
				IsBriefDescriptionVisible = false;
				IsPageLoadingCompleted = true;
				// The notes area is shown when any one of DeliveryInstructions, Note1 or Note2 has
				// text. Nothing here sets it back to false, so it starts false and can only turn
				// on.
				if (((CatalogService.DeliveryInstructions != null && CatalogService.DeliveryInstructions != "") || (CatalogService.Note1 != null && CatalogService.Note1 != "") || (CatalogService.Note2 != null && CatalogService.Note2 != "")))
				{
					IsBottomNoteVisible = true;
				}

			}
			catch (Exception exc)
			{
				Debug.WriteLine(exc.Message.ToString());
				// The alert is skipped when no main page exists, so in that case the error is only
				// logged.
				if (Application.Current?.MainPage != null)
					await Application.Current.MainPage.DisplayAlert("Error", exc.Message, "OK");
			}
			finally
			{
				IsBusy = false;
				LoadServiceDetailCommand.ChangeCanExecute();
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


			RedirectToMessageFormCommand.ChangeCanExecute();

			try
			{

				MainViewIconVisibility _MainView = new MainViewIconVisibility();
				_MainView.IsBackButtonVisible = true;
				_MainView.IsMenuIconVisible = false;
				_MainView.IsOnPageMenuBarVisible = false;
				// Casting MainPage to MasterDetailPage throws if the app root is another page
				// type, and the catch reports it. The form is pushed on the Detail stack and gets
				// CatalogService as it is when the command runs, which is the fetched copy if
				// loading has finished.
				await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new MessageFormPage { BindingContext = new MessageFormViewModel(Navigation, CatalogService) { Navigation = Navigation } });
			}
			catch (Exception exc)
			{
				Debug.WriteLine(exc.Message.ToString());
				if (Application.Current?.MainPage != null)
					await Application.Current.MainPage.DisplayAlert("Error", exc.Message, "OK");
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
