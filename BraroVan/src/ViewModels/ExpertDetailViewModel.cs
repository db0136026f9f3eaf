/*
 * Builds the state for an expert's detail screen from one Expert object and turns user taps into
 * page navigation. The constructor decides whether the expert counts as online. From that and the
 * expert's rates it sets the visible pricing tabs, the selected tab, the contact buttons and the
 * rate flags; nothing in this class recomputes them afterwards. The chat and call commands share
 * ExecuteStartChatCommand, which reads the selected tab to choose the charge type and fee before
 * opening the session page. The email, readings and message commands build their own arguments;
 * every navigating command finds the stack through the application's main page.
 */
using System;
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
    /// <summary>
    /// Bindable view model for an expert's detail page; each property setter raises PropertyChanged
    /// with the property's own name so bound views refresh.
    /// </summary>
    public class ExpertDetailViewModel : BaseViewModel
    {
        #region ViewmodelProperties
        string pageTitle;
        /// <summary>
        /// Exposes the pageTitle field; Title is a separate property, and setting one does not
        /// change the other.
        /// </summary>
        public string Name
        {
            get { return pageTitle; }
            set { pageTitle = value; OnPropertyChanged("Name"); }
        }
        /// <summary>
        /// Hides the base Title so that reads fall back to "Expert" while the base value is null;
        /// writes go straight to the base.
        /// </summary>
        public new string Title
        {
            get { return base.Title ?? "Expert"; }
            set { base.Title = value; }
        }
        #endregion

        #region ValueProperties
        /// <summary>
        /// Assigned a new DataService near the end of the constructor; being readonly, it can only
        /// be set there.
        /// </summary>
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
        /// <summary>
        /// Holds SessionCommMode.Chat after construction; this and the five SessionChargeType
        /// properties below carry fixed enum values set once in the constructor.
        /// </summary>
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
        /// <summary>
        /// True when the matching rate is above zero: CCPM for the minute flag, CCPC for the
        /// session flag and CCP3Q for the question flag; the constructor only ever sets these to
        /// true.
        /// </summary>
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
        /// Starts as "USD"; the constructor reads it to choose SelectedDisplayCurrencyIcon.
        /// </summary>
        string selectedDisplayCurrency = "USD";
        public string SelectedDisplayCurrency
        {
            get { return selectedDisplayCurrency; }
            set { selectedDisplayCurrency = value; OnPropertyChanged("SelectedDisplayCurrency"); }
        }
        /// <summary>
        /// Starts as the text "USD" and becomes "$", or "Rs" for "INR", during construction when
        /// IsInitialized is still false.
        /// </summary>
        string selectedDisplayCurrencyIcon = "USD";
        public string SelectedDisplayCurrencyIcon
        {
            get { return selectedDisplayCurrencyIcon; }
            set { selectedDisplayCurrencyIcon = value; OnPropertyChanged("SelectedDisplayCurrencyIcon"); }
        }
        /// <summary>
        /// Visibility of the CCPC, CCPM and CCPE pricing tabs, set by the constructor from the
        /// expert's rates, availability and online state.
        /// </summary>
        bool isTabCCPCVisible;
        public bool IsTabCCPCVisible
        {
            get { return isTabCCPCVisible; }
            set { isTabCCPCVisible = value; OnPropertyChanged("IsTabCCPCVisible"); }
        }
        bool isTabCCPMVisible;
        public bool IsTabCCPMVisible
        {
            get { return isTabCCPMVisible; }
            set { isTabCCPMVisible = value; OnPropertyChanged("IsTabCCPMVisible"); }
        }
        bool isTabCCPEVisible;
        public bool IsTabCCPEVisible
        {
            get { return isTabCCPEVisible; }
            set { isTabCCPEVisible = value; OnPropertyChanged("IsTabCCPEVisible"); }
        }
        /// <summary>
        /// The constructor sets at most one of these three selection flags, in the order minute,
        /// session, email; ExecuteStartChatCommand reads the session and minute flags to choose the
        /// charge type.
        /// </summary>
        bool isTabSessionSelected;
        public bool IsTabSessionSelected
        {
            get { return isTabSessionSelected; }
            set { isTabSessionSelected = value; OnPropertyChanged("IsTabSessionSelected"); }
        }
        bool isTabEmailSelected;
        public bool IsTabEmailSelected
        {
            get { return isTabEmailSelected; }
            set { isTabEmailSelected = value; OnPropertyChanged("IsTabEmailSelected"); }
        }
        bool isTabMinuteSelected;
        public bool IsTabMinuteSelected
        {
            get { return isTabMinuteSelected; }
            set { isTabMinuteSelected = value; OnPropertyChanged("IsTabMinuteSelected"); }
        }
        /// <summary>
        /// Contact button visibility, decided once in the constructor.
        /// </summary>
        bool showChatButton;
        public bool ShowChatButton
        {
            get { return showChatButton; }
            set { showChatButton = value; OnPropertyChanged("ShowChatButton"); }
        }
        bool showPhoneButton;
        public bool ShowPhoneButton
        {
            get { return showPhoneButton; }
            set { showPhoneButton = value; OnPropertyChanged("ShowPhoneButton"); }
        }
        #endregion

        #region ConstructorAndMethods
        /// <summary>
        /// Public field that nothing in this class assigns.
        /// </summary>
        public EventAggregator eventAggregator;
        /// <summary>
        /// The expert must be non-null, because its fields are read at once. One online flag comes
        /// out of the chat and phone checks below, and it then governs the chat tabs and the chat
        /// button.
        /// </summary>
        public ExpertDetailViewModel(INavigation navigation, Expert _expert)
            : base(navigation, null)
        {
            Navigation = navigation;
            CatalogExpert = _expert;
            Title = catalogExpert.ScreenName;
            // Minutes from the messenger-online time to the expert's current date. Example:
            // CurrentDate 10:30 and OnlineStatusMessengerOn 10:00 give 30, inside the accepted
            // range (0, 60]. A time of 09:00 gives 90 and fails, and a time later than CurrentDate
            // gives a negative value and fails too.
            var _diffminutes = (Convert.ToDateTime(CatalogExpert.CurrentDate) - Convert.ToDateTime(CatalogExpert.OnlineStatusMessengerOn)).TotalMinutes;
            var _isOnline = false;

            //Check for Chat Online
            if (CatalogExpert.IsAvailableForChat && CatalogExpert.IsChatPipeOn && !CatalogExpert.InSessionStatus)
            {
                // Presence counts either from a messenger time within the last hour or from an FCM
                // validity time still later than CurrentDate. Both FCM values are null checked
                // first, so a missing one just fails this branch.
                if (CatalogExpert.OnlineStatusMessenger && _diffminutes > 0 && _diffminutes <= 60)
                {
                    _isOnline = true;
                }
                else if (CatalogExpert.OnlineStatusByFCM && CatalogExpert.OnlineStatusByFCMValidUpto != null && CatalogExpert.CurrentDate != null && CatalogExpert.OnlineStatusByFCMValidUpto > CatalogExpert.CurrentDate)
                {
                    _isOnline = true;
                }
            }
            //Check of expert will be online and provide services by PHONE/MOBILE
            if (CatalogExpert.IsAvailableForPhone && CatalogExpert.IsPhonePipeOn && !CatalogExpert.InSessionStatus && CatalogExpert.PhoneServiceStatus == PhoneServiceStatus.OnlineAndAvailableForService)
            {
                // Same presence test as the chat block. It is only reached when phone is offered,
                // the phone pipe is on, the expert is not in a session and PhoneServiceStatus is
                // OnlineAndAvailableForService.
                if (CatalogExpert.OnlineStatusMessenger && _diffminutes > 0 && _diffminutes <= 60)
                {
                    _isOnline = true;
                }
                else if (CatalogExpert.OnlineStatusByFCM && CatalogExpert.OnlineStatusByFCMValidUpto != null && CatalogExpert.CurrentDate != null && CatalogExpert.OnlineStatusByFCMValidUpto > CatalogExpert.CurrentDate)
                {
                    _isOnline = true;
                }
            }
            #region TabSelection
            // The CCPM tab shows when CCPM is positive and either the expert is online for chat,
            // or, through the next check, phone service is available with status
            // OnlineAndAvailableForService, whatever the online state.
            if (_isOnline && CatalogExpert.CCPM > 0 && CatalogExpert.IsAvailableForChat)
            {
                IsTabCCPMVisible = true;
            }
            if (CatalogExpert.CCPM > 0 && CatalogExpert.IsAvailableForPhone && CatalogExpert.PhoneServiceStatus == PhoneServiceStatus.OnlineAndAvailableForService)
            {
                IsTabCCPMVisible = true;
            }
            if (_isOnline && CatalogExpert.CCPC > 0 && CatalogExpert.IsAvailableForChat)
            {
                IsTabCCPCVisible = true;
            }
            if (CatalogExpert.CCPE > 0 && CatalogExpert.IsCCPEOn)
            {
                IsTabCCPEVisible = true;
            }
            // This assignment fixes the final value of IsTabCCPEVisible, false as well as true, so
            // the CCPE tab depends only on a positive CCPE and IsCCPEOn, not on presence.
            IsTabCCPEVisible = CatalogExpert.CCPE > 0 && CatalogExpert.IsCCPEOn;
            // Picks the starting tab by priority: minute, then session, then email. If no tab is
            // visible, none is selected and ExecuteStartChatCommand later sends
            // SessionChargeType.None.
            if (IsTabCCPMVisible)
            {
                IsTabMinuteSelected = true;
            }
            else if (IsTabCCPCVisible)
            {
                IsTabSessionSelected = true;
            }
            else if (IsTabCCPEVisible)
            {
                IsTabEmailSelected = true;
            }
            #endregion

            #region Buttons
            //Chat Button Visibility
            if (_isOnline && CatalogExpert.IsAvailableForChat)
            {
                ShowChatButton = true;
            }
            //Phone/Mobile Button Visibility

            if (_isOnline && CatalogExpert.IsAvailableForPhone && CatalogExpert.PhoneServiceStatus == PhoneServiceStatus.OnlineAndAvailableForService)
            {
                ShowPhoneButton = true;
            }
            // This check ignores online state, so the phone button shows for any expert who offers
            // phone with PhoneServiceStatus OnlineAndAvailableForService.
            if (CatalogExpert.IsAvailableForPhone && CatalogExpert.PhoneServiceStatus == PhoneServiceStatus.OnlineAndAvailableForService)
            {
                ShowPhoneButton = true;
            }
            #endregion

            ChatSessionCommMode = SessionCommMode.Chat;
            SessionChargeTypePerMin = SessionChargeType.PerMinute;
            SessionChargeTypePerSession = SessionChargeType.PerSession;
            SessionChargeTypeQ1 = SessionChargeType.PerQuestion;
            SessionChargeTypeQ3 = SessionChargeType.PerQuestion3Q;
            SessionChargeTypeQ5 = SessionChargeType.PerQuestion5Q;
            // The rate flags come from the rate values alone; only CCP3Q drives the question flag,
            // so an expert with just CCPQ or CCP5Q set leaves it false.
            if (CatalogExpert.CCPM > 0)
            {
                IsByMinuteRateProvided = true;
            }
            if (CatalogExpert.CCPC > 0)
            {
                IsBySessionRateProvided = true;
            }
            if (CatalogExpert.CCP3Q > 0)
            {
                IsByQuestionRateProvided = true;
            }

            _DataService = new DataService();

            // SelectedDisplayCurrency still holds its initial "USD" here, so this block sets the
            // icon to "$"; a currency other than "INR" or "USD" would leave the icon text
            // unchanged.
            if (!IsInitialized)
            {
                IsInitialized = true;
                if (SelectedDisplayCurrency == "INR")
                {
                    SelectedDisplayCurrencyIcon = "Rs";
                }
                else if (SelectedDisplayCurrency == "USD")
                {
                    SelectedDisplayCurrencyIcon = "$";
                }
            }
        }
        /// <summary>
        /// Each command is created on first read and cached, so the view always binds the same
        /// instance.
        /// </summary>
        Command initiateCallCommand;
        public Command InitiateCallCommand
        {
            get
            {
                return initiateCallCommand ?? (initiateCallCommand = new Command<object>(ExecuteCall));
            }
        }
        /// <summary>
        /// Starts the shared session flow in phone mode; the command parameter is passed along but
        /// never read.
        /// </summary>
        async void ExecuteCall(object parameter)
        {
            ExecuteStartChatCommand(parameter, SessionCommMode.Phone);
        }

        Command initiateChatCommand;
        public Command InitiateChatCommand
        {
            get
            {
                return initiateChatCommand ?? (initiateChatCommand = new Command<object>(ExecuteInitiateChatCommand));
            }
        }
        /// <summary>
        /// Function handles the chat functionality of service provider and starts a chat session
        /// </summary>
        async void ExecuteInitiateChatCommand(object parameters)
        {
            ExecuteStartChatCommand(parameters, SessionCommMode.Chat);
        }
        /// <summary>
        /// Builds a session request from the expert and the signed-in member (App.member), then
        /// opens SessionProviderPage with it. It does nothing when the expert is the member. Any
        /// exception, including a failed cast of the main page, is caught, and the method ends
        /// without navigating.
        /// </summary>
        async void ExecuteStartChatCommand(object parameters, SessionCommMode sesscommmode)
        {
            try
            {
                if (CatalogExpert.UserId == App.member.Id)
                    return;
                // The charge type follows the selected tab: the session tab gives PerSession, the
                // minute tab PerMinute, and any other state, such as only the email tab selected,
                // leaves None, so SessionFees keeps its default.
                SessionChargeType sct = SessionChargeType.None;
                //On Initiate Session screen if user selected Session per Tab Initiate Chat Service will start session with service provider for Session per (CCPC)
                if (IsTabSessionSelected)
                    sct = SessionChargeType.PerSession;
                else if (IsTabMinuteSelected)
                    sct = SessionChargeType.PerMinute;
                SessionRequestObject sessioninvitefromuser = new SessionRequestObject();
                if (sct == SessionChargeType.PerMinute)
                    sessioninvitefromuser.SessionFees = CatalogExpert.CCPM;
                else if (sct == SessionChargeType.PerSession)
                    sessioninvitefromuser.SessionFees = CatalogExpert.CCPC;
                else if (sct == SessionChargeType.PerQuestion)
                    sessioninvitefromuser.SessionFees = CatalogExpert.CCPQ;
                else if (sct == SessionChargeType.PerQuestion3Q)
                    sessioninvitefromuser.SessionFees = CatalogExpert.CCP3Q;
                else if (sct == SessionChargeType.PerQuestion5Q)
                    sessioninvitefromuser.SessionFees = CatalogExpert.CCP5Q;
                sessioninvitefromuser.InitiatorUserId = App.member.Id;
                sessioninvitefromuser.ContactUserId = CatalogExpert.UserId;
                sessioninvitefromuser.InitiatorScreenName = App.member.ScreenName;
                sessioninvitefromuser.ContactScreenName = CatalogExpert.ScreenName;
                sessioninvitefromuser.SessionChargeType = sct;
                sessioninvitefromuser.SessionCommMode = sesscommmode;
                sessioninvitefromuser.SessionPaidType = CatalogExpert.ExpertSessionPaidType;
                sessioninvitefromuser.ExchangeRateUSDToINRSingle = CatalogExpert.ExchangeRateUSDToINRSingle;
                sessioninvitefromuser.ContactPrimaryCurrency = CatalogExpert.PrimaryCurrency;
                // The cast to int drops any fraction of CCT.
                sessioninvitefromuser.PreDefinedPaidDuration = (int)CatalogExpert.CCT;
                sessioninvitefromuser.InviteRequestStatus = SessionInviteRequestStatus.Created;
                sessioninvitefromuser.ExpertImageUrlSmall = CatalogExpert.ThumbnailImageUrl;
                sessioninvitefromuser.ContactImageUrl = CatalogExpert.ThumbnailImageUrl;
                ExpertFunctions ef = new ExpertFunctions();
                // Fees are converted with the expert's exchange rate, DollarLoad and primary
                // currency. The USD figure is first computed from SessionFees, then overwritten by
                // converting the INR figure with currency "INR", so the final USD value is derived
                // from the INR one.
                sessioninvitefromuser.SessionFeesINR = ef.ReturnExpertDisplayPriceINR(sessioninvitefromuser.SessionFees, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
                sessioninvitefromuser.SessionFeesUSD = ef.ReturnExpertDisplayPriceUSD(sessioninvitefromuser.SessionFees, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
                sessioninvitefromuser.SessionFeesUSD = ef.ReturnExpertDisplayPriceUSD(sessioninvitefromuser.SessionFeesINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");

                // The request is typed as a question item with id "1" and refers back to the
                // expert's profile id.
                sessioninvitefromuser.ItemId = "1";
                sessioninvitefromuser.ItemIdType = ShoppingCartItemIdType.Question;
                sessioninvitefromuser.RefId = CatalogExpert.EProfileId;
                sessioninvitefromuser.RefIdType = ShoppingCartRefIdType.ExpertProfileId;
                // Copies DollarLoad and the exchange rate into the shared App.appObject before
                // navigating, so the same rates are held there after the push.
                App.appObject.DollarLoad = CatalogExpert.DollarLoad;
                App.appObject.ExchangeRateUSDToINRSingle = CatalogExpert.ExchangeRateUSDToINRSingle;
                // The stack is the main page itself when that is a CRMNavigationPage, or else the
                // Detail of a RootPage main page; any other main page makes the cast throw.
                var crmNavigationPage = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                if (crmNavigationPage == null)
                {
                    crmNavigationPage = (CRMNavigationPage)((RootPage)Xamarin.Forms.Application.Current.MainPage).Detail;
                }
                // The new view model receives this view model's Navigation, not the stack used for
                // the push.
                await crmNavigationPage.Navigation.PushAsync(new SessionProviderPage()
                {
                    BindingContext = new SessionProviderViewModel(Navigation, sessioninvitefromuser)
                    {
                        Navigation = Navigation
                    }
                });
            }
            catch (Exception)
            {

            }
        }
        Command consultByEmailCommand;
        public Command ConsultByEmailCommand
        {
            get
            {
                return consultByEmailCommand ?? (consultByEmailCommand = new Command<object>(ExecuteConsultByEmailCommand));
            }
        }
        /// <summary>
        /// Opens a message form for an email reading from the expert; it does nothing when the
        /// expert is the signed-in member.
        /// </summary>
        async void ExecuteConsultByEmailCommand(object parameters)
        {
            Expert se = new Expert();
            se = (Expert)CatalogExpert;        
            if (se.UserId == App.member.Id)
                return;
            // Builds the cart item: list and offer price both take the expert's CCPE amount in
            // each currency, the Id is the expert's Id, and InfoTypeId is 1.
            Item currentqanda = new Item();
            currentqanda.PriceINR = se.CCPEINR;
            currentqanda.PriceUSD = se.CCPEUSD;
            currentqanda.OfferPriceINR = se.CCPEINR;
            currentqanda.OfferPriceUSD = se.CCPEUSD;
            currentqanda.Id = se.Id;
            currentqanda.ItemIdType = ShoppingCartItemIdType.Email;
            currentqanda.ImageUrlSupplier = se.ImageUrl;
            currentqanda.Weight = 0;
            currentqanda.Name = "Email Reading";
            currentqanda.ScreenNameSupplier = se.ScreenName;
            currentqanda.InfoTypeId = 1;

            var crmNavigationPage = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
            if (crmNavigationPage == null)
            {
                crmNavigationPage = (CRMNavigationPage)((RootPage)Xamarin.Forms.Application.Current.MainPage).Detail;
            }
            await crmNavigationPage.Navigation.PushAsync(new MessageFormPage()
            {
                BindingContext = new MessageFormViewModel(Navigation, currentqanda, null, null)
                {
                    Navigation = Navigation
                }
            });
        }
        Command redirectToServicesCommand;
        public Command RedirectToServicesCommand
        {
            get
            {
                return redirectToServicesCommand ?? (redirectToServicesCommand = new Command<object>(ExecuteRedirectToServicesCommand));
            }
        }
        /// <summary>
        /// IsBusy blocks re-entry, so a second tap while busy returns at once. The finally block
        /// clears the flag and refreshes CanExecute even when the body throws.
        /// </summary>
        async void ExecuteRedirectToServicesCommand(object parameter)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            RedirectToServicesCommand.ChangeCanExecute();
            try
            {
                // The new MainViewIconVisibility shows the back button and hides the menu icon and
                // the on-page menu bar.
                var obj = new MainViewIconVisibility();

                obj.IsBackButtonVisible = true;
                obj.IsMenuIconVisible = false;
                obj.IsOnPageMenuBarVisible = false;
            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                RedirectToServicesCommand.ChangeCanExecute();
            }
        }
        Command topMenuItemClickCommand;
        public Command TopMenuItemClickCommand
        {
            get
            {
                return topMenuItemClickCommand ?? (topMenuItemClickCommand = new Command<object>(ExecuteTopMenuItemClickCommand));
            }
        }
        /// <summary>
        /// Opens the list of the expert's readings when the Readings menu item is chosen
        /// </summary>
        async void ExecuteTopMenuItemClickCommand(object parameters)
        {
            // Only the parameter text "Readings" acts; a null parameter converts to an empty
            // string, and any other text does nothing.
            if (Convert.ToString(parameters) == "Readings")
            {
                var crmNavigationPage = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                if (crmNavigationPage == null)
                {
                    crmNavigationPage = (CRMNavigationPage)((RootPage)Xamarin.Forms.Application.Current.MainPage).Detail;
                }
                var _navigation = crmNavigationPage.Navigation;
                // ServicesListViewModel gets the same stack the page is pushed on, whereas the
                // chat and email form commands pass this view model's Navigation.
                await _navigation.PushAsync(new ServicesListPage()
                {
                    BindingContext = new ServicesListViewModel(_navigation, CatalogExpert)
                });
            }
        }
        Command initiateSendEmailCommand;
        public Command InitiateSendEmailCommand
        {
            get
            {
                return initiateSendEmailCommand ?? (initiateSendEmailCommand = new Command<object>(ExecuteInitiateSendEmailCommand));
            }
        }
        /// <summary>
        /// Opens the message thread with the service provider
        /// </summary>
        async void ExecuteInitiateSendEmailCommand(object parameters)
        {

            // Does nothing when the expert is the signed-in member; exceptions during navigation
            // are caught and only their message is read.
            if (CatalogExpert.UserId == App.member.Id)
                return;
            try
            {
                var crmNavigationPage = Xamarin.Forms.Application.Current.MainPage as CRMNavigationPage;
                if (crmNavigationPage == null)
                {
                    crmNavigationPage = (CRMNavigationPage)((RootPage)Xamarin.Forms.Application.Current.MainPage).Detail;
                }
                // The false argument pushes the page without animation; the thread view model gets
                // the expert and null for every other argument, including navigation.
                await crmNavigationPage.Navigation.PushAsync(new ThreadMessagesPage()
                {
                    BindingContext = new ThreadMessagesViewModel(null, catalogExpert, null, null, null)
                }, false);
            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
            }
        }

        #endregion
    }
}
