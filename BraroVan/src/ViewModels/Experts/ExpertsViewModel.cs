/*
 * Lists the experts of one category and loads them in pages, then starts contact flows from the
 * list. The constructor sets titles and filters, then uses a one-shot 50 ms timer to run
 * LoadExpertsCommand for the first page. Each load checks connectivity and appends the next
 * experts from the data service. For each expert it works out which contact buttons and price tab
 * to show, and its INR and USD prices. The email, consult, chat and call commands read those
 * per-expert values to build requests and push the next page. IsBusy is shared by loading, tab
 * taps and back handling, so only one of them runs at a time.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BraroVan.ViewModels.Experts
{
    public class ExpertsViewModel : BaseViewModel
    {
        readonly IDataService _DataService;

        /// <summary>
        /// Set once in the constructor from its argument and exposed read-only through
        /// IsPerformingExpertSelection.
        /// </summary>
        readonly bool _IsPerformingExpertSelection;
        public bool IsPerformingExpertSelection { get { return _IsPerformingExpertSelection; } }

        string _CategoryId;
        public string CategoryId
        {
            get { return _CategoryId; }
            set { _CategoryId = value; OnPropertyChanged("CategoryId"); }
        }

        /// <summary>
        /// Hides the base Title and falls back to "Experts" while the base value is null. The
        /// constructor sets "Advisors " plus the category name, so the fallback shows only if null
        /// is assigned later.
        /// </summary>
        public new string Title
        {
            get { return base.Title ?? "Experts"; }
            set { base.Title = value; }
        }

        ObservableCollection<Expert> _Experts;
        /// <summary>
        /// The setter raises no change notification, so the load method raises "Experts" itself
        /// after appending. The collection is created in the constructor because the load reads
        /// Experts.Count before adding anything.
        /// </summary>
        public ObservableCollection<Expert> Experts
        {
            get { return _Experts; }
            set { _Experts = value; }
        }

        public bool NeedsRefresh { get; set; }
        bool isLoadingDataOnLoad;
        public bool IsLoadingDataOnLoad
        {
            get { return isLoadingDataOnLoad; }
            set { isLoadingDataOnLoad = value; OnPropertyChanged("IsLoadingDataOnLoad"); }
        }

        bool isLoadingMoreData;
        public bool IsLoadingMoreData
        {
            get { return isLoadingMoreData; }
            set { isLoadingMoreData = value; OnPropertyChanged("IsLoadingMoreData"); }
        }

        /// <summary>
        /// Null shows both chat and phone buttons, while Chat or Phone hides the other kind. The
        /// constructor takes a non-nullable mode, so null arises only if it is assigned later.
        /// </summary>
        SessionCommMode? showExpertsForCommMode;
        public SessionCommMode? ShowExpertsForCommMode
        {
            get { return showExpertsForCommMode; }
            set { showExpertsForCommMode = value; OnPropertyChanged("ShowExpertsForCommMode"); }
        }
        string inPageTitle = "";
        public string InPageTitle
        {
            get
            {
                return inPageTitle;
            }
            set
            {
                inPageTitle = value; OnPropertyChanged("InPageTitle");
            }
        }

        Category catalogCategory;
        public Category CatalogCategory
        {
            get { return catalogCategory; }
            set { catalogCategory = value; }
        }

        #region Sessions Specific Fields

        SessionChargeType sessionChargeTypePerMin;
        public SessionChargeType SessionChargeTypePerMin
        {
            get
            {
                return sessionChargeTypePerMin;
            }
            set
            {
                sessionChargeTypePerMin = value; OnPropertyChanged("SessionChargeTypePerMin");
            }
        }

        SessionChargeType sessionChargeTypePerSession;
        public SessionChargeType SessionChargeTypePerSession
        {
            get
            {
                return sessionChargeTypePerSession;
            }
            set
            {
                sessionChargeTypePerSession = value; OnPropertyChanged("SessionChargeTypePerSession");
            }
        }

        SessionCommMode chatSessionCommMode;
        public SessionCommMode ChatSessionCommMode
        {
            get
            {
                return chatSessionCommMode;
            }
            set
            {
                chatSessionCommMode = value; OnPropertyChanged("ChatSessionCommMode");
            }
        }

        /// <summary>
        /// Set to true on first initialization; it raises no change notification.
        /// </summary>
        bool isMoreDataExist;
        public bool IsMoreDataExist
        {
            get { return isMoreDataExist; }
            set { isMoreDataExist = value; }
        }

        #endregion

        /// <summary>
        /// Starts as "USD", so the constructor's currency block picks the "$" icon.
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

        /// <summary>
        /// Set from SignalRCore's state just before a chat or call is started; false stops that
        /// flow before navigation.
        /// </summary>
        bool isSignalRClientConnected;
        public bool IsSignalRClientConnected
        {
            get { return isSignalRClientConnected; }
            set { isSignalRClientConnected = value; OnPropertyChanged("IsSignalRClientConnected"); }
        }

        HomeMenuViewModel currentHomeMenuViewModel;
        public HomeMenuViewModel CurrentHomeMenuViewModel
        {
            get { return currentHomeMenuViewModel; }
            set { currentHomeMenuViewModel = value; OnPropertyChanged("CurrentHomeMenuViewModel"); }
        }

        int badgeValueCart;
        public int BadgeValueCart
        {
            get { return badgeValueCart; }
            set { badgeValueCart = value; OnPropertyChanged("BadgeValueCart"); }
        }

        int badgeValueMailBox;
        public int BadgeValueMailBox
        {
            get { return badgeValueMailBox; }
            set { badgeValueMailBox = value; OnPropertyChanged("BadgeValueMailBox"); }
        }

        Command _LoadExpertsCommand;
        public Command LoadExpertsCommand
        {
            get { return _LoadExpertsCommand ?? (_LoadExpertsCommand = new Command<LoadDataTypeLocal>(ExecuteLoadExpertsCommand)); }
        }

        /// <summary>
        /// Loads the next experts and decorates them for display. loadDataType chooses which
        /// spinner flag is shown: OnLoad for the first page, More for later pages. A failure leaves
        /// the list as it was.
        /// </summary>
        private async void ExecuteLoadExpertsCommand(LoadDataTypeLocal loadDataType)
        {
            Boolean InternetExceptionCaughtOnLoad = false;

            // IsBusy is shared with the tab and back-button handlers, so a load requested while
            // one of them runs is dropped, not queued.
            if (IsBusy)
            { return; }

            IsBusy = true;
            LoadExpertsCommand.ChangeCanExecute();

            if (loadDataType == LoadDataTypeLocal.OnLoad)
            { IsLoadingDataOnLoad = true; }
            if (loadDataType == LoadDataTypeLocal.More)
            { IsLoadingMoreData = true; }
            try
            {
                // For the Local and LocalSecured settings, a false App.IsConnected still allows
                // the load if the web API host answers within 5 seconds. Every other setting fails
                // at once when App.IsConnected is false.
                if (AppObject._UseWebApiUrl == UseWebApiUrl.Local || AppObject._UseWebApiUrl == UseWebApiUrl.LocalSecured)
                {
                    if (!App.IsConnected)
                    {
                        TimeSpan ts = new TimeSpan(0, 0, 5);

                        Boolean remoteHostReachable = false;
                        remoteHostReachable = await App.IsRemoteHostReachable(AppObject.appUrl.webApiUrl, ts);
                        if (!remoteHostReachable)
                        {
                            // A WebException with ConnectFailure is what the catch block
                            // recognises as a lost connection on the first load.
                            throw new System.Net.WebException("Internet connection not available", System.Net.WebExceptionStatus.ConnectFailure);
                        }
                    }
                }
                else
                {
                    if (!App.IsConnected)
                    {
                        throw new System.Net.WebException("Internet connection not available", System.Net.WebExceptionStatus.ConnectFailure);

                    }
                }

                // Passes the number of experts already held (0 on the first load), so a More load
                // continues after what is shown. Chat is always the mode passed here, whatever
                // ShowExpertsForCommMode holds.
                ObservableCollection<Expert> _Experts11 = new ObservableCollection<Expert>(await _DataService.GetExpertsAsync(CategoryId, SessionCommMode.Chat, Experts.Count, 9));
                foreach (Expert expert in _Experts11)
                {
                    ExpertFunctions expertFunctions = new ExpertFunctions();
                    // Derives chat and phone button visibility from the expert's messenger,
                    // session, availability, pipe, date and phone-service fields.
                    ExpertOnlineStatusDisplayLocal expertOnlineStatusDisplay = expertFunctions.
                            ReturnExpertOnlineStatus(expert.OnlineStatusMessenger, expert.OnlineStatusMessengerOn, expert.InSessionStatus, expert.InSessionStatusOn, expert.IsAvailableForChat, expert.IsAvailableForPhone, expert.IsChatPipeOn, expert.IsPhonePipeOn, expert.CurrentDate, expert.PhoneServiceStatus);
                    // Null allows both buttons, Chat forces phone off, and Phone forces chat off.
                    // In each case the email button shows exactly when no allowed session button
                    // does. For example, in Chat mode an expert whose status hides chat gets only
                    // the email button.
                    if (ShowExpertsForCommMode == null)
                    {
                        expert.ShowChatButton = expertOnlineStatusDisplay.showChatButton;
                        expert.ShowPhoneButton = expertOnlineStatusDisplay.showPhoneButton;
                        if (expert.ShowChatButton || expert.ShowPhoneButton)
                        {
                            expert.ShowEmailButton = false;
                        }
                        else
                        {
                            expert.ShowEmailButton = true;
                        }
                    }
                    else if (ShowExpertsForCommMode == SessionCommMode.Chat)
                    {
                        expert.ShowChatButton = expertOnlineStatusDisplay.showChatButton;
                        expert.ShowPhoneButton = false;
                        if (expert.ShowChatButton)
                        {
                            expert.ShowEmailButton = false;
                        }
                        else
                        {
                            expert.ShowEmailButton = true;
                        }
                    }
                    else if (ShowExpertsForCommMode == SessionCommMode.Phone)
                    {
                        expert.ShowChatButton = false;
                        expert.ShowPhoneButton = expertOnlineStatusDisplay.showPhoneButton;
                        if (expert.ShowPhoneButton)
                        {
                            expert.ShowEmailButton = false;
                        }
                        else
                        {
                            expert.ShowEmailButton = true;
                        }
                    }


                    // ShowOnline is only ever set to true here. An expert with no session button
                    // keeps whatever value the model already held.
                    if (expert.ShowChatButton || expert.ShowPhoneButton)
                    {
                        expert.ShowOnline = true;
                    }

                    // Offline experts open on the email tab. Online experts open on the
                    // per-session tab when IsCCPCAvailable is true, otherwise on the per-minute
                    // tab when IsCCPMAvailable is true. These tab flags later decide the charge
                    // type in ExecuteInitiateChatCommand.
                    if (!expert.ShowOnline)
                    {
                        expert.IsTabEmailSelected = true;
                    }
                    else
                    {
                        if (expert.IsCCPCAvailable)
                        {
                            //here changing the label
                            expert.ShowExpertsForChargeType = SessionChargeType.PayPerSession;
                            expert.IsTabSessionSelected = true;
                        }
                        else if (expert.IsCCPMAvailable)
                        {
                            expert.IsTabMinuteSelected = true;
                        }
                    }
                    expert.ExpertSessionPaidType = SessionPaidType.Limited; //for 1st version all sessions are "Limited"

                    // INR prices come from each raw price, the exchange rate, DollarLoad and the
                    // expert's PrimaryCurrency. The USD prices below are derived from these INR
                    // results, passed with the currency "INR", so these lines must run first.
                    expert.CCPMINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCPM, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
                    expert.CCPCINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCPC, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
                    expert.CCPQINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCPQ, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
                    expert.CCP3QINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCP3Q, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
                    expert.CCP5QINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCP5Q, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);


                    expert.CCPEINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCPE, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
                    expert.CCPMUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCPMINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    expert.CCPCUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCPCINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    expert.CCPQUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCPQINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    expert.CCP3QUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCP3QINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    expert.CCP5QUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCP5QINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    expert.CCPEUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCPEINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    // Each Add notifies collection observers one expert at a time; the "Experts"
                    // notification after the loop is for bindings to the property itself.
                    Experts.Add(expert);
                }
                OnPropertyChanged("Experts");
            }
            catch (Exception ex)
            {
                // Only a first-page failure that is, or wraps, a WebException with
                // ConnectFailure marks the internet as unavailable. Every other failure is
                // swallowed and leaves the list as it was.
                if (loadDataType == LoadDataTypeLocal.OnLoad)
                {
                    IsLoadingDataOnLoad = false;
                    // Looks one level deep: the exception itself, or its InnerException.
                    WebException webEx = (ex as WebException) ?? (ex.InnerException as WebException);
                    if (webEx != null && webEx.Status == WebExceptionStatus.ConnectFailure)
                    {
                        InternetExceptionCaughtOnLoad = true;
                    }
                }
            }
            finally
            {
                // Runs on success and on failure, so busy state and spinners are always cleared.
                // The internet flag is set only after the spinner is turned off.
                IsBusy = false;

                LoadExpertsCommand.ChangeCanExecute();

                if (loadDataType == LoadDataTypeLocal.OnLoad)
                {
                    IsLoadingDataOnLoad = false;
                }
                if (loadDataType == LoadDataTypeLocal.More)
                {
                    IsLoadingMoreData = false;
                }
                if (InternetExceptionCaughtOnLoad)
                {
                    SetInternetAvailability();
                }
            }
        }

        /// <summary>
        /// Sets the inherited IsInternetAvailable flag to false. Within this class it is called
        /// only after a first-page connection failure.
        /// </summary>
        private async void SetInternetAvailability()
        {
            IsInternetAvailable = false;
        }

        Command tabTappedCommand;
        public Command TabTappedCommand
        {
            get { return tabTappedCommand ?? (tabTappedCommand = new Command(ExecuteTabTappedCommand)); }
        }

        /// <summary>
        /// Holds IsBusy across a one-millisecond delay, so loads and back presses that arrive
        /// meanwhile return without acting.
        /// </summary>
        private async void ExecuteTabTappedCommand()
        {
            if (IsBusy)
            { return; }
            IsBusy = true;

            try
            {
                // This needs to happen so the user can see the page loading const. the tab switching hangs the application during loading.
                await Task.Delay(1);
            }
            catch (Exception ex)
            {

            }
            finally
            {
                IsBusy = false;
            }
        }

        Command initiateSendEmailCommand;
        public Command InitiateSendEmailCommand
        {
            get { return initiateSendEmailCommand ?? (initiateSendEmailCommand = new Command<Expert>(ExecuteInitiateSendEmailCommand)); }
        }

        /// <summary>
        /// Does nothing for the member's own profile. The navigation page is the main page itself,
        /// or the Detail of a RootPage main page. ThreadMessagesPage opens without animation for
        /// this expert. Any exception, including a missing page, is caught and discarded.
        /// </summary>
        private async void ExecuteInitiateSendEmailCommand(Expert expert)
        {
            if (expert.UserId == App.member.Id)
                return;
            try
            {

                // Navigate to thread messages page
                var rootPage = Application.Current.MainPage as CRMNavigationPage;
                if (rootPage == null)
                {
                    rootPage = ((Application.Current.MainPage as RootPage).Detail) as CRMNavigationPage;
                }
                await rootPage.Navigation.PushAsync(new ThreadMessagesPage { BindingContext = new ThreadMessagesViewModel(null, expert, null, null, null) }, false);
            }
            catch (Exception ex) {
                var dummy = ex.Message.ToString();
            }
        }

        Command consultByEmailCommand;
        public Command ConsultByEmailCommand
        {
            get { return consultByEmailCommand ?? (consultByEmailCommand = new Command<Expert>(ExecuteConsultByEmailCommand)); }
        }

        /// <summary>
        /// Builds a cart item for an email reading: the CCPE email price fills both the list and
        /// offer price in INR and USD, with weight 0. The item carries the expert's id, image and
        /// screen name, and MessageFormPage opens with it. This method has no try/catch around
        /// navigation.
        /// </summary>
        private async void ExecuteConsultByEmailCommand(Expert expert)
        {
            if (expert.UserId == App.member.Id)
                return;
            Item item = new Item();
            item.PriceINR = expert.CCPEINR;
            item.PriceUSD =expert.CCPEUSD;
            item.OfferPriceINR = expert.CCPEINR;
            item.OfferPriceUSD = expert.CCPEUSD;
            item.Id = expert.Id;
            item.ItemIdType = ShoppingCartItemIdType.DocumentPurchase;
            item.ImageUrlSupplier = expert.ImageUrl;
            item.Weight = 0;
            item.Name = "Email Reading";
            item.ScreenNameSupplier = expert.ScreenName;
            // The classification is stored as a byte in InfoTypeId.
            item.InfoTypeId = (byte)TransactionTextMessageClassificationType.MessageFormItem;

            // Navigate to thread messages page
            var rootPage = Application.Current.MainPage as CRMNavigationPage;
            if (rootPage == null)
            {
                rootPage = ((Application.Current.MainPage as RootPage).Detail) as CRMNavigationPage;
            }
            INavigation presentPageNavigation = rootPage.Navigation;
            await presentPageNavigation.PushAsync(new MessageFormPage { BindingContext = new MessageFormViewModel(presentPageNavigation, item, null, null) }, false);
        }



        Command initiateCallCommand;
        public Command InitiateCallCommand
        {
            get { return initiateCallCommand ?? (initiateCallCommand = new Command<Object>(ExecuteCall)); }
        }

        /// <summary>
        /// Fixes the mode to Phone; ExecuteInitiateChatCommand casts the parameter to Expert.
        /// </summary>
        private async void ExecuteCall(Object parameter)
        {
            ExecuteInitiateChatCommand(parameter, SessionCommMode.Phone);
        }

        Command initiateChatCommand;
        public Command InitiateChatCommand
        {
            get { return initiateChatCommand ?? (initiateChatCommand = new Command<object>(ExecuteChat)); }
        }

        /// <summary>
        /// Fixes the mode to Chat for the shared session-request flow.
        /// </summary>
        private async void ExecuteChat(Object parameter)
        {
            ExecuteInitiateChatCommand(parameter, SessionCommMode.Chat);
        }




        /// <summary>
        /// Turns the tab chosen in the list into a session request, then opens SessionProviderPage.
        /// The per-session tab gives PayPerSession with fee CCPC, and the per-minute tab gives
        /// PayPerMinute with fee CCPM. With neither tab set, the type stays BaseSessionChargeType,
        /// which matches no fee branch, so SessionFees keeps its default.
        /// </summary>
        private async void ExecuteInitiateChatCommand(Object parameters, SessionCommMode sesscommmode)
        {
            Expert _Expert = (Expert)parameters;

            SessionChargeType _chargetype = SessionChargeType.BaseSessionChargeType;
            if (_Expert.IsTabSessionSelected)
            {
                _chargetype = SessionChargeType.PayPerSession;
            }
            else if (_Expert.IsTabMinuteSelected)
            {
                _chargetype = SessionChargeType.PayPerMinute;
            }
            SessionRequestObject sessionRequestObject = new SessionRequestObject();
            sessionRequestObject.SessionChargeType = _chargetype;
            if (sessionRequestObject.SessionChargeType == SessionChargeType.PayPerMinute)
            {
                sessionRequestObject.SessionFees = _Expert.CCPM;
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.PayPerSession)
            {
                sessionRequestObject.SessionFees = _Expert.CCPC;
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.PayPer15Minutes)
            {
                sessionRequestObject.SessionFees = _Expert.CCPQ;
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.PayPer30Minutes)
            {
                sessionRequestObject.SessionFees = _Expert.CCP3Q;
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.PayPer75Minutes)
            {
                sessionRequestObject.SessionFees = _Expert.CCP5Q;
            }


            sessionRequestObject.InitiatorUserId = App.member.Id;
            sessionRequestObject.ContactUserId = _Expert.UserId;
            sessionRequestObject.InitiatorScreenName = App.member.ScreenName;
            sessionRequestObject.ContactScreenName = _Expert.ScreenName;
            sessionRequestObject.SessionCommMode = sesscommmode;
            sessionRequestObject.SessionPaidType = _Expert.ExpertSessionPaidType;
            sessionRequestObject.ExchangeRateUSDToINRSingle = _Expert.ExchangeRateUSDToINRSingle;
            sessionRequestObject.ContactPrimaryCurrency = _Expert.PrimaryCurrency;
            // CCT is cast to int, so any fractional part is dropped.
            sessionRequestObject.PreDefinedPaidDuration = (int)_Expert.CCT;
            sessionRequestObject.InviteRequestStatus = SessionInviteRequestStatus.Pending;

            sessionRequestObject.ExpertImageUrlSmall = _Expert.ThumbnailImageUrl;
            sessionRequestObject.ContactImageUrl = _Expert.ThumbnailImageUrl;

            ExpertFunctions expertFunctions = new ExpertFunctions();
            // Both currency fees are computed from the raw SessionFees in the expert's primary
            // currency. This differs from the list, where USD prices are derived from the INR
            // values.
            sessionRequestObject.SessionFeesINR = expertFunctions.ReturnExpertDisplayPriceINR(sessionRequestObject.SessionFees, 
                _Expert.ExchangeRateUSDToINRSingle, _Expert.DollarLoad, _Expert.PrimaryCurrency);
            sessionRequestObject.SessionFeesUSD = expertFunctions.ReturnExpertDisplayPriceUSD(sessionRequestObject.SessionFees, 
                _Expert.ExchangeRateUSDToINRSingle, _Expert.DollarLoad, _Expert.PrimaryCurrency);

            sessionRequestObject.ItemId = "1";
            sessionRequestObject.ItemIdType = ShoppingCartItemIdType.SessionListingPurchase;
            //these below properties in Item are used when the class object is used to create a Session so dont remove
            sessionRequestObject.RefId = _Expert.EProfileId;
            sessionRequestObject.RefIdType = ShoppingCartRefIdType.ExpertProfile;
            sessionRequestObject.SubCategoryId = CategoryId;

            // Written to the app-wide object before the self-request check, so these values change
            // even when no session starts.
            App.appObject.DollarLoad = _Expert.DollarLoad;
            App.appObject.ExchangeRateUSDToINRSingle = _Expert.ExchangeRateUSDToINRSingle;


            // Requests to oneself stop here, after the request has been fully built.
            if (sessionRequestObject.ContactUserId == sessionRequestObject.InitiatorUserId)
                return;

            // Any exception while reading the connection state counts as disconnected. When
            // disconnected, the method returns without pushing a page and without telling the
            // user.
            try
            {
                if (SignalRCore.Current.IsConnected)
                {
                    IsSignalRClientConnected = true;
                }
                else
                {
                    IsSignalRClientConnected = false;
                }
            }
            catch (Exception ex)
            {
                IsSignalRClientConnected = false;
            }

            if (IsSignalRClientConnected == false)
                return;

            // Navigate to chat page
            INavigation rootnavPage = ((Application.Current.MainPage as MasterDetailPage).Detail).Navigation;
            await rootnavPage.PushAsync(new SessionProviderPage { BindingContext = new SessionProviderViewModel(rootnavPage, sessionRequestObject) });
        }

        /// <summary>
        /// Raises OnBackButtonClicked under the shared IsBusy guard. Exceptions from the handlers,
        /// or from raising the event with no subscriber, are caught and discarded.
        /// </summary>
        public override async void ExecuteOnBackButtonClickCommand(object parameter)
        {
            if (IsBusy)
            { return; }
            IsBusy = true;

            OnBackButtonClickCommand.ChangeCanExecute();

            try
            {
                OnBackButtonClicked();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;

                OnBackButtonClickCommand.ChangeCanExecute();
            }
        }

        public event Action OnBackButtonClicked;

        /// <summary>
        /// The category must be non-null, since its Name and Id are read at once. ShowBackIcon
        /// swaps the hamburger icon for a back icon. When the base reports IsInitialized, the
        /// method returns before the currency setup and the first load.
        /// </summary>
        public ExpertsViewModel(Category _category, bool isPerformingExpertSelection, SessionCommMode _ShowExpertsForCommMode, INavigation navigation = null, bool ShowBackIcon = false) : base(navigation)
        {
            Navigation = navigation;
            Title = "Advisors " + _category.Name;
            InPageTitle = _category.Name;
            if (ShowBackIcon)
            {
                IsIconHamburgerVisible = false;
                IsIconBackVisible = true;
            }


            // Highlights the advisors entry in the home menu for this page.
            CurrentHomeMenuViewModel = new HomeMenuViewModel();
            CurrentHomeMenuViewModel.AdvisorsMenuTextColor = CurrentHomeMenuViewModel.SelectedTextColor;

            // Set properties
            CatalogCategory = _category;
            CategoryId = _category.Id;
            ShowExpertsForCommMode = _ShowExpertsForCommMode;

            #region Sessions Specific Code
            ChatSessionCommMode = SessionCommMode.Chat;
            SessionChargeTypePerMin = SessionChargeType.PayPerMinute;
            SessionChargeTypePerSession = SessionChargeType.PayPerSession;
            #endregion

            _IsPerformingExpertSelection = isPerformingExpertSelection;
            _Experts = new ObservableCollection<Expert>();

            // Setup services
            _DataService = new DataService();

            // All initializations relevant to first time loading, done only once per page load
            if (IsInitialized)
                return;

            IsMoreDataExist = true;

            #region Multiple Currencies Changes

            // Dollar Icon/Currency is added by default
            if (this.SelectedDisplayCurrency == "INR")
            {
                this.SelectedDisplayCurrencyIcon = "Rs";
            }
            else if (this.SelectedDisplayCurrency == "USD")
            {
                this.SelectedDisplayCurrencyIcon = "$";
            }

            #endregion Multiple Currencies Changes

            // Set before the timer fires, so the first-load spinner shows from the first frame.
            IsLoadingDataOnLoad = true;
            // The callback returns false, so the timer fires once and 50 ms later starts the
            // first-page load.
            Xamarin.Forms.Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
            {
                LoadExpertsCommand.Execute(LoadDataTypeLocal.OnLoad);

                return false;
            });
        }

        async Task IntermediateMethod()
        {
            Task.Run(() => ExecuteLoadExpertsCommand(LoadDataTypeLocal.OnLoad)).Wait();
        }

    }
}
