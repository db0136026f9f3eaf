/*
 * Backs a logout screen. It fetches a Facebook profile for a given access token and exposes it as
 * a bindable property, along with busy, login-UI, error and icon-visibility state. Each property
 * setter stores the value and then raises a change notification under the property's own name, so
 * bound views refresh. Leaving the screen goes through App.GoToRootSolo.
 */
using BraroVan.BLL;
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Models.Facebook;
using BraroVan.Pages.Splash;
using BraroVan.Services;
using BraroVan.Services.Facebook;
using BraroVan.ViewModels.Base;
using System;
using System.Threading.Tasks;


namespace BraroVan.ViewModels
{
    public class FacebookProfileViewModel : BaseViewModel
    {
        public string Name
        {
            get
            {
                return "Logging out";
            }
        }

        private FacebookProfile _facebookProfile;
        private bool isBusyOnLoad;
        private bool isPresentingLoginUI;
        private string errorMessage;
        private readonly DataService _DataService;
        private decimal clientBalanceINR = 0;
        private BillingAccountInfo billingAccountInfo;
        private MainViewIconVisibility mainViewIconVisibility;
        private EventAggregator eventAggregator;

        public FacebookProfile FacebookProfile
        {
            get { return _facebookProfile; }
            set { _facebookProfile = value; OnPropertyChanged("FacebookProfile"); }
        }


        public bool IsBusyOnLoad
        {
            get { return isBusyOnLoad; }
            set { isBusyOnLoad = value; OnPropertyChanged("IsBusyOnLoad"); }
        }


        public bool IsPresentingLoginUI
        {
            get { return isPresentingLoginUI; }
            set { isPresentingLoginUI = value; OnPropertyChanged("IsPresentingLoginUI"); }
        }


        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; OnPropertyChanged("ErrorMessage"); }
        }

        public MainViewIconVisibility MainViewIconVisibility
        {
            get { return mainViewIconVisibility; }
            set { mainViewIconVisibility = value; OnPropertyChanged("MainViewIconVisibility"); }
        }

        /// <summary>
        /// Navigation is optional and defaults to null. It is handed to the base constructor along
        /// with a null second argument. The DataService is created once here and kept read-only.
        /// </summary>
        public FacebookProfileViewModel(Xamarin.Forms.INavigation navigation = null) : base(navigation, null)
        {
            Title = "Logging you out";
            _DataService = new DataService();
        }

        public async Task SetFacebookUserProfileAsync(string accessToken)
        {
            // The fetch is awaited before the assignment, so FacebookProfile changes and notifies
            // only after the call returns. If the fetch throws, the exception propagates to the
            // caller and the previous profile stays in place.
            FacebookProfile = await new FacebookServices()
                .GetFacebookProfileAsync(accessToken);
        }

        /// <summary>
        /// Builds an icon-visibility setting with the back button hidden and the menu shown, then
        /// returns the app to its root by calling App.GoToRootSolo with null.
        /// </summary>
        public void GoToHomePageNew()
        {
            MainViewIconVisibility icontemp = new MainViewIconVisibility();
            icontemp.IsBackButtonVisible = false;
            icontemp.IsMenuIconVisible = true;
            icontemp.IsOnPageMenuBarVisible = true;
            App.GoToRootSolo(null);
        }
    }
}
