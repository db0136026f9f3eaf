/*
 * Loads puja categories page by page from DataService into an observable collection that a grid
 * binds to. The constructor builds the collection and the service, then starts the first load
 * through LoadPujaCategoriesCommand. That command appends each page and uses the base IsBusy flag
 * as a re-entry guard. The constructor also creates a HomeMenuViewModel with the pujas entry
 * coloured as selected. The view model exposes badge counts and a grid column count for the view.
 */
using System;
using System.Collections.ObjectModel;

using Xamarin.Forms;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Helpers;
using BraroVan.classes;
using BraroVan.ViewModels.Experts;
using System.Diagnostics;

namespace BraroVan.ViewModels 
{
	public class PujaCategoriesViewModel : Base.BaseViewModel
	{
		private readonly IDataService _DataService;
		#region MEMBERS
		ObservableCollection<Category> pujaCategories;
		bool isLoadingDataOnLoad;
		bool isLoadingMoreData;
		bool isMoreDataExist;
        /// <summary>
        /// Starts at 2, and HandleWindowWidthChange keeps it at 2 or 3.
        /// </summary>
        private byte uniformGridColumns = 2;
		HomeMenuViewModel currentHomeMenuViewModel;
		int badgeValueCart;
		int badgeValueMailBox;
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
				return "Pujas";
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


		public ObservableCollection<Category> PujaCategories
		{
			get
			{
				return pujaCategories;
			}
			set
			{
				pujaCategories = value;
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
		public byte UniformGridColumns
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
		public HomeMenuViewModel CurrentHomeMenuViewModel
		{
			get
			{
				return currentHomeMenuViewModel;
			}
			set
			{
				currentHomeMenuViewModel = value;
				OnPropertyChanged();
			}
		}
		public int BadgeValueCart
		{
			get
			{
				return badgeValueCart;
			}
			set
			{
				badgeValueCart = value;
				OnPropertyChanged();
			}
		}
		public int BadgeValueMailBox
		{
			get
			{
				return badgeValueMailBox;
			}
			set
			{
				badgeValueMailBox = value;
				OnPropertyChanged();
			}
		}
		#endregion
		#region CONSTRUCTOR
		public PujaCategoriesViewModel(INavigation navigation) : base(navigation)
		{
			Navigation = navigation;
			// Sets a real title, so the getter's "Pujas" fallback is used only if base.Title is
			// later set to null.
			Title = "Puja Categories";
            CurrentHomeMenuViewModel = new HomeMenuViewModel();
			CurrentHomeMenuViewModel.PujasMenuTextColor = CurrentHomeMenuViewModel.SelectedTextColor;
			// The collection and the data service must exist before the load below, because the
			// command reads PujaCategories.Count and calls _DataService.
			PujaCategories = new ObservableCollection<Category>();
			_DataService = new DataService();
			if (IsInitialized)
				return;

			IsMoreDataExist = true;
			// The command's handler is async void, so the constructor returns while the fetch is
			// still running, and IsInitialized is set before any data arrives.
			LoadPujaCategoriesCommand.Execute(LoadDataTypeLocal.OnLoad);
			IsInitialized = true;
		}
		private void HandleWindowWidthChange(double width)
		{
			// At 800 or wider the grid uses 3 columns, below that 2; for example 1024 gives 3 and
			// 600 gives 2. Each assignment is skipped when the value already matches, so no
			// needless change notification is raised.
			if (width >= 800)
			{
				if (UniformGridColumns != 3)
				{
					UniformGridColumns = 3;
				}
			}
			else if (UniformGridColumns != 2)
			{
				UniformGridColumns = 2;
			}
		}
		#endregion
		#region LOAD PUJA CATEGORIES COMMAND
		Command _LoadPujaCategoriesCommand;
		public Command LoadPujaCategoriesCommand
		{
			get { return _LoadPujaCategoriesCommand ?? (_LoadPujaCategoriesCommand = new Command<LoadDataTypeLocal>(ExecuteLoadPujaCategoriesCommand)); }
		}
		private async void ExecuteLoadPujaCategoriesCommand(LoadDataTypeLocal loadDataType)
		{
			if (IsBusy)
			 return;

			IsBusy = true;
			LoadPujaCategoriesCommand.ChangeCanExecute();
			// OnLoad drives the initial spinner and More drives the load-more spinner. Any other
			// value sets neither, and finally clears only the flag set here.
			if (loadDataType == LoadDataTypeLocal.OnLoad)
				IsLoadingDataOnLoad = true;
			if (loadDataType == LoadDataTypeLocal.More)
				IsLoadingMoreData = true;
			try
			{
				// Passes the count already held and a page size of 20. With 40 categories loaded,
				// the call passes 40 and 20, and the result is appended after them.
				var sponsors = new ObservableCollection<Category>(await _DataService.GetPujaCategoriesAsync(PujaCategories.Count, 20));
				foreach (Category pujaCategory in sponsors)
				{
					PujaCategories.Add(pujaCategory);
				}
				// The PujaCategories setter raises no notification, so this call tells bindings
				// the property changed after the items were added.
				OnPropertyChanged(nameof(PujaCategories));
			}
			catch (Exception exc)
			{
				// Failures are only written to the debug output; the user sees no alert, and the
				// collection keeps whatever it already had.
				Debug.WriteLine(exc.Message.ToString());
			}
			finally
			{
				IsBusy = false;
				LoadPujaCategoriesCommand.ChangeCanExecute();
				if (loadDataType == LoadDataTypeLocal.OnLoad)
					IsLoadingDataOnLoad = false;
				if (loadDataType == LoadDataTypeLocal.More)
					IsLoadingMoreData = false;
			}
		}
		#endregion
	}
}
