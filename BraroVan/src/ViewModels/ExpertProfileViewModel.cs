/*
 * Holds one expert for the expert profile screen, together with a new menu view model listing
 * Profile and Readings. The constructor only stores the navigation and the expert and creates the
 * menu. It computes no availability, tabs or rates, so the charge types, rate flags and currency
 * properties keep their initial values unless a caller sets them. Each setter raises
 * PropertyChanged under the property's own name, and ExpertProfileMenuViewModel raises it only
 * when a different instance is assigned.
 */
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Services;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class ExpertProfileViewModel:BaseViewModel
    {
		#region ViewmodelProperties
		/// <summary>
		/// Backs Name; Title is a separate property.
		/// </summary>
		string pageTitle;
        public string Name
        {
            get { return pageTitle; }
            set { pageTitle = value; OnPropertyChanged("Name"); }
        }
        /// <summary>
        /// Hides the base Title: reads fall back to "Expert" while the base value is null.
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
        /// <summary>
        /// Both currency fields start as "USD"; nothing in this class turns the icon into a symbol.
        /// </summary>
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
        ExpertProfileMenuViewModel expertProfileMenuViewModel;
        public ExpertProfileMenuViewModel ExpertProfileMenuViewModel
        {
            get { return expertProfileMenuViewModel; }
            // The reference check skips the notification when the same instance is assigned again.
            set { if (expertProfileMenuViewModel != value) { expertProfileMenuViewModel = value; OnPropertyChanged("ExpertProfileMenuViewModel"); } }
        }
        #endregion

        #region ConstructorAndMethods
        /// <summary>
        /// Public field that nothing in this class assigns.
        /// </summary>
        public EventAggregator eventAggregator;
        /// <summary>
        /// The expert is only stored, never read here, so a null expert does not fail during
        /// construction. A fresh menu view model is created for each profile view model.
        /// </summary>
        public ExpertProfileViewModel(INavigation navigation, Expert _expert)
            : base(navigation, null)
        {
            Navigation = navigation;
            CatalogExpert = _expert;
			ExpertProfileMenuViewModel = new ExpertProfileMenuViewModel();
        }
        #endregion
    }
}
