/*
 * Supplies the expert profile menu. Construction fills MenuItems with a Profile entry, already
 * selected, and a Readings entry. The other bindable properties match those of the expert detail
 * view model, but nothing in this class assigns them beyond their field initializers, so the
 * display currency and its icon both stay "USD". The base view model receives null for both
 * constructor arguments, so this view model starts with no navigation of its own.
 */
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Services;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
public class ExpertProfileMenuViewModel : BaseViewModel
{
	#region ViewmodelProperties
	string pageTitle;
	public string Name
	{
		get { return pageTitle; }
		set { pageTitle = value; OnPropertyChanged("Name"); }
	}
	/// <summary>
	/// Reads fall back to "Expert" while the base Title is null; writes go straight to the base.
	/// </summary>
	public new string Title
	{
		get { return base.Title ?? "Expert"; }
		set { base.Title = value; }
	}
	#endregion

	#region ValueProperties
	readonly IDataService _DataService;
	bool isSignalRClientConnected;
	public bool IsSignalRClientConnected
	{
		get { return isSignalRClientConnected; }
		set { isSignalRClientConnected = value; OnPropertyChanged("IsSignalRClientConnected"); }
	}

	Expert catalogExpert;
	public Expert CatalogExpert
	{
		get { return catalogExpert; }
		set { catalogExpert = value; OnPropertyChanged("CatalogExpert"); }
	}       
	SessionCommMode chatSessionCommMode;
	public SessionCommMode ChatSessionCommMode
	{
		get { return chatSessionCommMode; }
		set { chatSessionCommMode = value; OnPropertyChanged("ChatSessionCommMode"); }
	}

	SessionChargeType sessionChargeTypePerMin;
	public SessionChargeType SessionChargeTypePerMin
	{
		get { return sessionChargeTypePerMin; }
		set { sessionChargeTypePerMin = value; OnPropertyChanged("SessionChargeTypePerMin"); }
	}

	SessionChargeType sessionChargeTypePerSession;
	public SessionChargeType SessionChargeTypePerSession
	{
		get { return sessionChargeTypePerSession; }
		set { sessionChargeTypePerSession = value; OnPropertyChanged("SessionChargeTypePerSession"); }
	}
	SessionChargeType sessionChargeTypeQ1;
	public SessionChargeType SessionChargeTypeQ1
	{
		get { return sessionChargeTypeQ1; }
		set { sessionChargeTypeQ1 = value; OnPropertyChanged("SessionChargeTypeQ1"); }
	}

	SessionChargeType sessionChargeTypeQ3;
	public SessionChargeType SessionChargeTypeQ3
	{
		get { return sessionChargeTypeQ3; }
		set { sessionChargeTypeQ3 = value; OnPropertyChanged("SessionChargeTypeQ3"); }
	}

	SessionChargeType sessionChargeTypeQ5;
	public SessionChargeType SessionChargeTypeQ5
	{
		get { return sessionChargeTypeQ5; }
		set { sessionChargeTypeQ5 = value; OnPropertyChanged("SessionChargeTypeQ5"); }
	}
	bool isByMinuteRateProvided;
	public bool IsByMinuteRateProvided
	{
		get { return isByMinuteRateProvided; }
		set { isByMinuteRateProvided = value; OnPropertyChanged("IsByMinuteRateProvided"); }
	}

	bool isBySessionRateProvided;
	public bool IsBySessionRateProvided
	{
		get { return isBySessionRateProvided; }
		set { isBySessionRateProvided = value; OnPropertyChanged("IsBySessionRateProvided"); }
	}

	bool isByQuestionRateProvided;
	public bool IsByQuestionRateProvided
	{
		get { return isByQuestionRateProvided; }
		set { isByQuestionRateProvided = value; OnPropertyChanged("IsByQuestionRateProvided"); }
	}
	string selectedDisplayCurrency = "USD";
	public string SelectedDisplayCurrency
	{
		get { return selectedDisplayCurrency; }
		set { selectedDisplayCurrency = value; OnPropertyChanged("SelectedDisplayCurrency"); }
	}
	string selectedDisplayCurrencyIcon = "USD";
	public string SelectedDisplayCurrencyIcon
	{
		get { return selectedDisplayCurrencyIcon; }
		set { selectedDisplayCurrencyIcon = value; OnPropertyChanged("SelectedDisplayCurrencyIcon"); }
	}
	/// <summary>
	/// Assigning a new list raises PropertyChanged; adding or removing entries in the existing list
	/// raises nothing, since List&lt;T&gt; does not notify.
	/// </summary>
	List<ExpertProfileMenuItem> menuItems;
	public List<ExpertProfileMenuItem> MenuItems
	{
		get { return menuItems; }
		set { menuItems = value; OnPropertyChanged("MenuItems"); }
	}
	#endregion

	#region ConstructorAndMethods
	/// <summary>
	/// Needs no arguments; the menu list is built before the constructor returns, so MenuItems is
	/// never null after construction.
	/// </summary>
	public ExpertProfileMenuViewModel()
		: base(null,null)
	{
		InitializeMenuItems();
	}
	/// <summary>
	/// Exactly one item starts selected, Profile, which matches the default type that the
	/// ExpertProfileMenuItem constructor sets.
	/// </summary>
	void InitializeMenuItems()
	{
		MenuItems = new List<ExpertProfileMenuItem>() {
			new ExpertProfileMenuItem(){ MenuTitle="Profile",ExpertProfileMenuType=ExpertProfileMenuType.Profile,IsSelected=true},
			new ExpertProfileMenuItem(){ MenuTitle="Readings",ExpertProfileMenuType=ExpertProfileMenuType.Readings}
		};
	}
	#endregion
}
}
