/*
 * Loads and shows a paged list of experts for one catalogue category, filtered by a contact mode
 * (chat, phone or email), and starts the next step when the user picks one. The constructor sets
 * the title, the tab flags and the currency icon, then fires the first page load through
 * LoadExpertsCommand. ExecuteLoadExpertsCommand checks connectivity, asks the data service for the
 * next page, sets button and price fields on each expert for the active mode, and appends the
 * results to Experts. The chat, call and email commands read those prepared fields to build a
 * session request or a cart item and push the matching page. The shared IsBusy flag gates loading,
 * tab taps and back navigation, so only one of them runs at a time.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Essentials;
using System.Net;


using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.Helpers;
using BraroVan.Statics;

namespace BraroVan.ViewModels.Experts
{
    /// <summary>
    /// View model for the expert list of a category; loading and navigation depend on the category
    /// and contact mode given to the constructor.
    /// </summary>
    public class ExpertsAViewModel : Base.BaseViewModel
    {
        /// <summary>
        /// Created inside the constructor, not injected, so every instance talks to its own
        /// DataService.
        /// </summary>
        private readonly IDataService _DataService;
        /// <summary>
        /// Set once in the constructor and only read through IsPerformingExpertSelection.
        /// </summary>
        private readonly bool _IsPerformingExpertSelection;
        private string inPageTitle = "";

        public bool IsPerformingExpertSelection { get { return _IsPerformingExpertSelection; } }

        string _CategoryId;
        public string CategoryId
        {
            get { return _CategoryId; }
            set { _CategoryId = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Hides the base Title so the list falls back to "Experts" whenever the base value is
        /// null, e.g. a category whose Name is null and so sets a null title in the constructor.
        /// </summary>
        public new string Title
        {
            get { return base.Title ?? "Experts"; }
            set { base.Title = value; }
        }

        /// <summary>
        /// Setting this property raises no change notification; the load method adds to the
        /// existing collection and then raises the notification by hand.
        /// </summary>
        ObservableCollection<Expert> _Experts;
        public ObservableCollection<Expert> Experts
        {
            get
            {
                return _Experts;
            }
            set
            {
                _Experts = value;
            }
        }

        public Boolean NeedsRefresh { set; get; }
        bool isLoadingDataOnLoad;
        public bool IsLoadingDataOnLoad
        {
            get { return isLoadingDataOnLoad; }
            set { isLoadingDataOnLoad = value; OnPropertyChanged(); }
        }

        bool isLoadingMoreData;
        public bool IsLoadingMoreData
        {
            get { return isLoadingMoreData; }
            set { isLoadingMoreData = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Nullable contact mode that sets which tab starts selected and which buttons each loaded
        /// expert shows; null means all modes are shown together.
        /// </summary>
        SessionCommMode? showExpertsForCommMode;
        public SessionCommMode? ShowExpertsForCommMode
        {
            get
            {
                return showExpertsForCommMode;
            }
            set
            {
                showExpertsForCommMode = value;
                OnPropertyChanged();
            }
        }

        public String InPageTitle
        {
            get
            {
                return inPageTitle;
            }
            set
            {
                inPageTitle = value;
                OnPropertyChanged();
            }
        }

        Category catalogCategory;
        public Category CatalogCategory
        {
            get
            {
                return catalogCategory;
            }
            set
            {
                catalogCategory = value;
            }
        }

        SessionChargeType sessionChargeTypePerMin;
        public SessionChargeType SessionChargeTypePerMin
        {
            get
            {
                return sessionChargeTypePerMin;
            }
            set
            {
                sessionChargeTypePerMin = value;
                OnPropertyChanged();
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
                sessionChargeTypePerSession = value;
                OnPropertyChanged();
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
                chatSessionCommMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set to true in the constructor and not changed anywhere else in this class.
        /// </summary>
        bool isMoreDataExist;
        public bool IsMoreDataExist
        {
            get { return isMoreDataExist; }
            set { isMoreDataExist = value; }
        }

        /// <summary>
        /// Starts at "USD", so the constructor's currency check maps it to the "$" icon unless this
        /// value is changed first.
        /// </summary>
        string selectedDisplayCurrency = "USD";
        public string SelectedDisplayCurrency
        {
            get
            {
                return selectedDisplayCurrency;
            }
            set
            {
                selectedDisplayCurrency = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the currency symbol for display; starts as the code "USD" and becomes "$" or "Rs"
        /// in the constructor.
        /// </summary>
        string selectedDisplayCurrencyIcon = "USD";
        public string SelectedDisplayCurrencyIcon
        {
            get
            {
                return selectedDisplayCurrencyIcon;
            }
            set
            {
                selectedDisplayCurrencyIcon = value;
                OnPropertyChanged();
            }
        }


        bool isSignalRClientConnected;
        public bool IsSignalRClientConnected
        {
            get
            {
                return isSignalRClientConnected;
            }
            set
            {
                isSignalRClientConnected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Separate home menu model kept by the list; the constructor marks the advisors entry as
        /// selected and hides its top mailbox icon.
        /// </summary>
        HomeMenuViewModel currentHomeMenuViewModel;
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

        int badgeValueCart;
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

        int badgeValueMailBox;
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

        bool isChatTabSelected;
        public bool IsChatTabSelected
        {
            get
            {
                return isChatTabSelected;
            }
            set
            {
                isChatTabSelected = value;
                OnPropertyChanged();
            }
        }

        bool isCallTabSelected;
        public bool IsCallTabSelected
        {
            get
            {
                return isCallTabSelected;
            }
            set
            {
                isCallTabSelected = value;
                OnPropertyChanged();
            }
        }

        bool isEmailTabSelected;
        public bool IsEmailTabSelected
        {
            get
            {
                return isEmailTabSelected;
            }
            set
            {
                isEmailTabSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts true in the constructor; the load loop can turn it off once, and nothing here
        /// turns it back on.
        /// </summary>
        bool isPhoneTabVisible;
        public bool IsPhoneTabVisible
        {
            get
            {
                return isPhoneTabVisible;
            }
            set
            {
                isPhoneTabVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Builds the view state from the category and mode, then starts the first page load unless
        /// the base class reports the model as already initialized.
        /// </summary>
        public ExpertsAViewModel(
            Category _category,
            bool isPerformingExpertSelection,
            SessionCommMode _ShowExpertsForCommMode,
            INavigation navigation = null,
            bool ShowBackIcon = false
            ) : base(navigation)
        {
            Navigation = navigation;

            // An empty Name falls back to NameSmall; a null Name is not empty, so it goes to the
            // else branch and the Title getter then returns "Experts".
            if(_category.Name == "")
            {
                this.Title = _category.NameSmall;
            }
            else
            {
                this.Title = _category.Name;
            }
            
            this.IsPhoneTabVisible = true;
            this.InPageTitle = _category.Name;
            
            // This page shows a back icon in place of the hamburger and hides the home menu.
            IsIconBackVisible = true;
            IsIconHamburgerVisible = false;
            IsHomeMenuVisible = false;

            // AdvisorsMenuTextColor takes the menu's selected colour so the advisors entry looks
            // active.
            CurrentHomeMenuViewModel = new HomeMenuViewModel();
            CurrentHomeMenuViewModel.AdvisorsMenuTextColor = CurrentHomeMenuViewModel.SelectedTextColor;
            CurrentHomeMenuViewModel.IsTopMailBoxIconVisible = false;
            
            this.CatalogCategory = _category;
            this.CategoryId = _category.Id;

            // Exactly one tab flag is set for Messaging, Phone or Email; any other mode leaves all
            // three false, and the load then asks for SessionCommMode.None.
            this.ShowExpertsForCommMode = _ShowExpertsForCommMode;
            if(ShowExpertsForCommMode == SessionCommMode.Messaging)
            {
                this.IsChatTabSelected = true;
                this.IsCallTabSelected = false;
                this.IsEmailTabSelected = false;
            }
            else if(ShowExpertsForCommMode == SessionCommMode.Phone)
            {
                this.IsChatTabSelected = false;
                this.IsCallTabSelected = true;
                this.IsEmailTabSelected = false;
            }
            else if(ShowExpertsForCommMode == SessionCommMode.Email)
            {
                this.IsChatTabSelected = false;
                this.IsCallTabSelected = false;
                this.IsEmailTabSelected = true;
            }

            // Fixed values for the view's bindings: chat is the messaging mode, and the two charge
            // types stand for per-minute and per-session pricing.
            this.ChatSessionCommMode = SessionCommMode.Messaging;
            this.SessionChargeTypePerMin = SessionChargeType.Minute;
            this.SessionChargeTypePerSession = SessionChargeType.Session;

            // The collection must exist before the first load, because the load passes
            // Experts.Count to the data service as the paging value.
            _IsPerformingExpertSelection = isPerformingExpertSelection;
            _Experts = new ObservableCollection<Expert>();
            _DataService = new DataService();

            // When the base class reports the model as initialized, the rest is skipped: no
            // currency icon mapping and no automatic first load.
            if (IsInitialized)
                return;

            IsMoreDataExist = true;

            // Maps the currency code to its icon: "INR" gives "Rs", "USD" gives "$", and any other
            // code keeps whatever icon is already set.
            if (this.SelectedDisplayCurrency == "INR")
            {
                this.SelectedDisplayCurrencyIcon = "Rs";
            }
            else if (this.SelectedDisplayCurrency == "USD")
            {
                this.SelectedDisplayCurrencyIcon = "$";
            }

            // The loading flag is raised before the load begins, so the view shows the on-load
            // indicator from construction on.
            IsLoadingDataOnLoad = true;
            LoadExpertsOnload();
        }

        /// <summary>
        /// Raised by the back command; the page that owns this model subscribes to it to leave.
        /// </summary>
        public event Action OnBackButtonClicked;

        /// <summary>
        /// Runs the load command with the OnLoad type; the handler is async void, so this returns
        /// as soon as the handler reaches its first await, not when the data has arrived.
        /// </summary>
        public async Task LoadExpertsOnload()
        {
            LoadExpertsCommand.Execute(LoadDataTypeLocal.OnLoad);
        }

        /// <summary>
        /// Runs the OnLoad load on a thread-pool task and blocks the calling thread until that task
        /// returns.
        /// </summary>
        async Task IntermediateMethod()
        {
            Task task = Task.Run(() => ExecuteLoadExpertsCommand(LoadDataTypeLocal.OnLoad));
            task.Wait();
        }

        /// <summary>
        /// Created lazily; it takes a LoadDataTypeLocal argument, where OnLoad drives the main
        /// indicator and More drives the load-more indicator.
        /// </summary>
        Command _LoadExpertsCommand;
        public Command LoadExpertsCommand
        {
            get
            {
                return _LoadExpertsCommand ??
                    (_LoadExpertsCommand = new Command<LoadDataTypeLocal>(ExecuteLoadExpertsCommand));
            }
        }
        /// <summary>
        /// Fetches the next page of experts for the selected tab and adds each one to Experts after
        /// setting its buttons, tab flags and display prices. A ConnectFailure during an OnLoad
        /// marks the internet as unavailable.
        /// </summary>
        async void ExecuteLoadExpertsCommand(LoadDataTypeLocal loadDataType)
        {
            var InternetExceptionCaughtOnLoad = false;
            // IsBusy is shared with the tab and back commands, so a load is dropped while any of
            // them is running, and running a load blocks them too.
            if (IsBusy)
                return;

            IsBusy = true;

            // Lets bound controls query CanExecute again now that IsBusy has changed.
            LoadExpertsCommand.ChangeCanExecute();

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
                // With a local API address, a missing connection is checked again by reaching the
                // API host with a 5-second timeout, and the load goes on if the host answers; with
                // any other address, a missing connection fails at once.
                if(AppObject._UseWebApiUrl == UseWebApiUrl.Local || AppObject._UseWebApiUrl == UseWebApiUrl.LocalSecured)
                {
                    if(!App.IsConnected)
                    {
                        TimeSpan timespanPing = new TimeSpan(0, 0, 5);
                        var isRemoteHostThere = await App.IsRemoteHostReachable(AppObject.appUrl.webApiUrl, timespanPing);
                        if (!isRemoteHostThere)
                        {
                            // Thrown as ConnectFailure so the catch block can tell a missing
                            // connection apart from other errors.
                            throw new WebException("Internet connection not available", WebExceptionStatus.ConnectFailure);
                        }
                    }
                }
                else
                {
                    if(!App.IsConnected)
                    {
                        throw new WebException("Internet connection not available", WebExceptionStatus.ConnectFailure);
                    }
                }

                // The request mode comes from the tab flags, checked in the order chat, call,
                // email; with no tab selected, None is sent.
                SessionCommMode sessionCommMode;
                sessionCommMode = SessionCommMode.None;
                if (IsChatTabSelected)
                {
                    sessionCommMode = SessionCommMode.Messaging;
                }
                else if (IsCallTabSelected)
                {
                    sessionCommMode = SessionCommMode.Phone;
                }
                else if (IsEmailTabSelected)
                {
                    sessionCommMode = SessionCommMode.Email;
                }
                // The number of experts already loaded is passed with 9 as the paging arguments:
                // the first load passes 0 and 9, and a More load after 9 experts passes 9 and 9.
                // The results are appended, never replacing the list.
                ObservableCollection<Expert> expertsNew = new ObservableCollection<Expert>(await _DataService.GetExpertsV2(CategoryId, sessionCommMode, this.Experts.Count, 9));
                foreach (Expert expert in expertsNew)
                {
                    // Because this flag is set to true just above, the check below hides the phone
                    // tab only when AppObject.IsPhoneServiceAvailable is false.
                    expert.IsPhonePipeOn = true;

                    if (this.IsPhoneTabVisible)
                    {
                        if (!expert.IsPhonePipeOn || !AppObject.IsPhoneServiceAvailable)
                        {
                            this.IsPhoneTabVisible = false;
                        }
                    }

                    // Works out from the expert's presence, session state, availability, channel
                    // flags, phone service status and push-based status whether a chat or phone
                    // button can be offered now.
                    ExpertFunctions expertFunctions = new ExpertFunctions();
                    ExpertOnlineStatusDisplayLocal expertOnlineStatus = expertFunctions.ReturnExpertOnlineStatusWithNewCallProcess(
                        expert.OnlineStatusMessenger,
                        expert.OnlineStatusMessengerOn, 
                        expert.InSessionStatus,
                        expert.InSessionStatusOn, 
                        expert.IsAvailableForChat, 
                        expert.IsAvailableForPhone, 
                        expert.IsChatPipeOn, 
                        expert.IsPhonePipeOn, 
                        expert.CurrentDate, 
                        expert.PhoneServiceStatus,
                        expert.OnlineStatusByFCM,
                        expert.OnlineStatusByFCMValidUpto);
                    // Null mode shows whichever live buttons the status allows, and shows email
                    // only when neither chat nor phone is offered.
                    if (ShowExpertsForCommMode == null)
                    {
                        expert.ShowChatButton = expertOnlineStatus.showChatButton;
                        expert.ShowPhoneButton = expertOnlineStatus.showPhoneButton;

                        if (expert.ShowChatButton || expert.ShowPhoneButton)
                        {
                            expert.ShowEmailButton = false;
                        }
                        else
                        {
                            expert.ShowEmailButton = true;
                        }
                    }
                    else if (ShowExpertsForCommMode == SessionCommMode.Messaging)
                    {
                        // Messaging mode shows only the chat button; when chat is not offered now,
                        // the message button appears in its place.
                        expert.ShowChatButton = expertOnlineStatus.showChatButton;
                        expert.ShowPhoneButton = false;
                        expert.ShowEmailButton = false;

                        if (expert.ShowChatButton)
                        {
                            expert.ShowMessageButton = false;
                        }
                        else
                        {
                            expert.ShowMessageButton = true;
                        }
                        
                        // Live modes select the per-minute tab on each expert, and the chat and
                        // call commands later read that flag to pick a per-minute charge.
                        expert.IsTabMinuteSelected = true;
                        expert.IsTabSessionSelected = false;
                        expert.IsTabEmailSelected = false;
                    }
                    else if (ShowExpertsForCommMode == SessionCommMode.Phone)
                    {
                        // Phone mode mirrors messaging: only the phone button, with the message
                        // button as fallback when phone is not offered.
                        expert.ShowChatButton = false;
                        expert.ShowPhoneButton = expertOnlineStatus.showPhoneButton;
                        expert.ShowEmailButton = false;

                        if (expert.ShowPhoneButton)
                        {
                            expert.ShowMessageButton = false;
                        }
                        else
                        {
                            expert.ShowMessageButton = true;
                        }

                        expert.IsTabMinuteSelected = true;
                        expert.IsTabSessionSelected = false;
                        expert.IsTabEmailSelected = false;
                    }
                    else if (ShowExpertsForCommMode == SessionCommMode.Email)
                    {
                        // Email mode ignores live status; IsCCPEOn alone decides between the email
                        // button and the message fallback, and the email tab is selected.
                        expert.ShowChatButton = false;
                        expert.ShowPhoneButton = false;

                        if (expert.IsCCPEOn)
                        {
                            expert.ShowEmailButton = true;
                            expert.ShowMessageButton = false;
                        }
                        else
                        {
                            expert.ShowEmailButton = false;
                            expert.ShowMessageButton = true;
                        }

                        expert.IsTabMinuteSelected = false;
                        expert.IsTabSessionSelected = false;
                        expert.IsTabEmailSelected = true;
                    }

                    // ShowOnline is only ever set to true here and never cleared, so an expert
                    // with no live button keeps the value it came with.
                    if (expert.ShowChatButton || expert.ShowPhoneButton)
                    {
                        expert.ShowOnline = true;
                    }
                    // Every listed expert is marked for immediate payment, and this value is
                    // passed into the session request when a chat or call starts.
                    expert.ExpertSessionPaidType = SessionPaidType.Immediate;

                    // Each price is first turned into INR from the expert's primary currency,
                    // using the expert's exchange rate and dollar load.
                    expert.CCPMINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCPM, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
                    expert.CCPCINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCPC, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
                    expert.CCPQINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCPQ, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
                    expert.CCP3QINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCP3Q, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
                    expert.CCP5QINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCP5Q, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
                    expert.CCPEINR = expertFunctions.ReturnExpertDisplayPriceINR(expert.CCPE, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);

                    // USD prices are worked out from the INR values just computed, with "INR"
                    // given as the source currency, so both figures come from one conversion path.
                    expert.CCPMUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCPMINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    expert.CCPCUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCPCINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    expert.CCPQUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCPQINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    expert.CCP3QUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCP3QINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    expert.CCP5QUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCP5QINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
                    expert.CCPEUSD = expertFunctions.ReturnExpertDisplayPriceUSD(expert.CCPEINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");

                    // Copies the list's contact mode onto each expert for the item template.
                    expert.ShowExpertsForCommMode = (SessionCommMode)ShowExpertsForCommMode;

                    // Adding to the ObservableCollection raises a collection change for each
                    // expert, so rows appear one by one.
                    Experts.Add(expert);
                }

                // Raises a property change for Experts after the batch, since its setter raises
                // none.
                OnPropertyChanged(nameof(Experts));
            }
            catch (Exception ex)
            {
                // Errors during a More load are ignored here; only OnLoad failures are looked at,
                // to spot a lost connection.
                if (loadDataType == LoadDataTypeLocal.OnLoad)
                {
                    IsLoadingDataOnLoad = false;
                    // Checks both the exception and its inner exception, so a ConnectFailure
                    // wrapped by the data service is still treated as a connection failure.
                    WebException webEx = ex as WebException ?? ex.InnerException as WebException;
                    if (webEx != null)
                    {
                        if (webEx.Status == WebExceptionStatus.ConnectFailure)
                        {
                            InternetExceptionCaughtOnLoad = true;
                        }
                    }
                }
            }
            finally
            {
                // Always clears IsBusy and the indicator for the load type that ran, so the next
                // load can start even after a failure.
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
                // Only an OnLoad ConnectFailure reaches this branch; the flag is false for More
                // loads and for other errors.
                if (InternetExceptionCaughtOnLoad)
                {
                    SetInternetAvailability();
                }
            }
        }

        /// <summary>
        /// Sets the base class's IsInternetAvailable to false; nothing here sets it back to true.
        /// </summary>
        async void SetInternetAvailability()
        {
            IsInternetAvailable = false;
        }


        Command _tabTappedCommand;
        public Command TabTappedCommand
        {
            get
            {
                return _tabTappedCommand ??
                    (_tabTappedCommand = new Command(ExecuteTabTappedCommand));
            }
        }
        /// <summary>
        /// Takes and releases the shared IsBusy flag, so a tap during a load or a back press is
        /// ignored.
        /// </summary>
        async void ExecuteTabTappedCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                
            }
            catch (Exception e)
            {

            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Bound per row with the Expert as its parameter; opens a message thread with that expert.
        /// </summary>
        Command initiateSendEmailCommand;
        public Command InitiateSendEmailCommand
        {
            get
            {
                return initiateSendEmailCommand ??
                    (initiateSendEmailCommand = new Command<Expert>(ExecuteInitiateSendEmailCommand));
            }
        }
        /// <summary>
        /// Members cannot message themselves: if the expert's UserId is the current member's Id,
        /// the command does nothing.
        /// </summary>
        async void ExecuteInitiateSendEmailCommand(Expert expert)
        {
            if(expert.UserId == App.member.Id)
            {
                return;
            }
            try
            {
                // The main page is either a CRMNavigationPage itself or a RootPage whose Detail is
                // one; any other main page makes a cast throw, which the catch below absorbs.
                var navigation = Application.Current.MainPage is CRMNavigationPage
                        ? (CRMNavigationPage)Application.Current.MainPage
                        : (CRMNavigationPage)((RootPage)Application.Current.MainPage).Detail;
                await navigation.Navigation.PushAsync(new ThreadMessagesPage()
                {
                    BindingContext = new ThreadMessagesViewModel(null, expert, null, null, null)
                }, false);
            }
            catch(Exception e)
            {
                e.Message.ToString();
            }
            
        }

        /// <summary>
        /// Bound per row; starts a paid email consultation by sending the expert's email price to
        /// the message form.
        /// </summary>
        Command consultByEmailCommand;
        public Command ConsultByEmailCommand
        {
            get
            {
                return consultByEmailCommand ??
                    (consultByEmailCommand = new Command<Expert>(ExecuteConsultByEmailCommand));
            }
        }
        /// <summary>
        /// Builds a cart item for an email reading and opens the message form; self-consultation is
        /// blocked the same way as messaging.
        /// </summary>
        async void ExecuteConsultByEmailCommand(Expert expert)
        {
            if(expert.UserId == App.member.Id)
            {
                return;
            }
            // The email price is used for both the list and offer prices in INR and USD, so no
            // discount is shown.
            Item item = new Item();
            item.PriceINR = expert.CCPEINR;
            item.PriceUSD = expert.CCPEUSD;
            item.OfferPriceINR = expert.CCPEINR;
            item.OfferPriceUSD = expert.CCPEUSD;
            item.Id = expert.Id;
            // Uses the expert's Id as the item Id, a referral-subscription item type, zero weight
            // and info type 1.
            item.ItemIdType = ShoppingCartItemIdType.MemberReferralSubscription;
            item.ImageUrlSupplier = expert.ImageUrl;
            item.Weight = 0;
            item.Name = "Email Reading";
            item.ScreenNameSupplier = expert.ScreenName;
            item.InfoTypeId = 1;
            // Same navigation lookup as the messaging command, but with no try block, so a main
            // page of any other type lets the cast exception escape.
            var navigation = Application.Current.MainPage is CRMNavigationPage
                    ? (CRMNavigationPage)Application.Current.MainPage
                    : (CRMNavigationPage)((RootPage)Application.Current.MainPage).Detail;
            await navigation.Navigation.PushAsync(new MessageFormPage()
            {
                BindingContext = new MessageFormViewModel(navigation.Navigation, item, null, null)
            }, false);
        }

        Command initiateCallCommand;
        public Command InitiateCallCommand
        {
            get
            {
                return initiateCallCommand ??
                    (initiateCallCommand = new Command<object>(ExecuteInitiateCallCommand));
            }
        }
        /// <summary>
        /// The call and chat commands share one builder and differ only in the contact mode they
        /// pass in.
        /// </summary>
        async void ExecuteInitiateCallCommand(object parameter)
        {
            ExecuteInitiateChatCallCommand(parameter, SessionCommMode.Phone);
        }
        Command initiateChatCommand;
        public Command InitiateChatCommand
        {
            get
            {
                return initiateChatCommand ??
                    (initiateChatCommand = new Command<object>(ExecuteInitiateChatCommand));
            }
        }
        async void ExecuteInitiateChatCommand(object parameter)
        {
            ExecuteInitiateChatCallCommand(parameter, SessionCommMode.Messaging);
        }
        /// <summary>
        /// Builds a SessionRequestObject from the expert's chosen pricing tab and prices, stores
        /// the expert's exchange data in the app object, and pushes the session provider page.
        /// </summary>
        async void ExecuteInitiateChatCallCommand(object parameters, SessionCommMode sesscommmode)
        {
            Expert expert = (Expert)parameters;
            SessionChargeType scht;
            scht = SessionChargeType.None;
            // The session tab is checked before the minute tab; if neither flag is set the charge
            // type stays None.
            if (expert.IsTabSessionSelected)
            {
                scht = SessionChargeType.Session;
            }
            else if (expert.IsTabMinuteSelected)
            {
                scht = SessionChargeType.Minute;
            }
            
            SessionRequestObject sessionRequestObject = new SessionRequestObject();
            sessionRequestObject.SessionChargeType = scht;
            // Picks the fee that matches the charge type: per-minute uses CCPM, per-session uses
            // CCPC; with None no fee branch runs.
            if (sessionRequestObject.SessionChargeType == SessionChargeType.Minute)
            {
                sessionRequestObject.SessionFees = expert.CCPM;
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.Session)
            {
                sessionRequestObject.SessionFees = expert.CCPC;
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.Question)
            {
                sessionRequestObject.SessionFees = expert.CCPQ;
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.ThreeQuestions)
            {
                sessionRequestObject.SessionFees = expert.CCP3Q;
            }
            else if (sessionRequestObject.SessionChargeType == SessionChargeType.FiveQuestions)
            {
                sessionRequestObject.SessionFees = expert.CCP5Q;
            }

            sessionRequestObject.InitiatorUserId = App.member.Id;
            sessionRequestObject.ContactUserId = expert.UserId;
            sessionRequestObject.InitiatorScreenName = App.member.ScreenName;
            sessionRequestObject.ContactScreenName = expert.ScreenName;
            sessionRequestObject.SessionCommMode = sesscommmode;
            sessionRequestObject.SessionPaidType = expert.ExpertSessionPaidType;
            sessionRequestObject.ExchangeRateUSDToINRSingle = expert.ExchangeRateUSDToINRSingle;
            sessionRequestObject.ContactPrimaryCurrency = expert.PrimaryCurrency;
            // The expert's CCT is cast to int to give the preset paid duration.
            sessionRequestObject.PreDefinedPaidDuration = (int)expert.CCT;
            sessionRequestObject.InviteRequestStatus = SessionInviteRequestStatus.Requested;
            sessionRequestObject.ExpertImageUrlSmall = expert.ThumbnailImageUrl;
            sessionRequestObject.ContactImageUrl = expert.ThumbnailImageUrl;
            ExpertFunctions expertFunctions = new ExpertFunctions();
            // The chosen fee goes through the same INR-then-USD conversion as the list prices, so
            // the request matches the prices shown.
            sessionRequestObject.SessionFeesINR = expertFunctions.ReturnExpertDisplayPriceINR(sessionRequestObject.SessionFees, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, expert.PrimaryCurrency);
            sessionRequestObject.SessionFeesUSD = expertFunctions.ReturnExpertDisplayPriceUSD(sessionRequestObject.SessionFeesINR, expert.ExchangeRateUSDToINRSingle, expert.DollarLoad, "INR");
            // The cart reference points at the expert profile, with item id "1", the CCP session
            // item type and the current category as sub-category.
            sessionRequestObject.ItemId = "1";
            sessionRequestObject.ItemIdType = ShoppingCartItemIdType.CCPSession;
            sessionRequestObject.RefId = expert.EProfileId;
            sessionRequestObject.RefIdType = ShoppingCartRefIdType.Expert;
            sessionRequestObject.SubCategoryId = this.CategoryId;

            // These app-wide exchange values are written before the self-session check, so they
            // change even when the request is dropped below.
            App.appObject.DollarLoad = expert.DollarLoad;
            App.appObject.ExchangeRateUSDToINRSingle = expert.ExchangeRateUSDToINRSingle;

            // A member who picks themselves gets no session page.
            if (sessionRequestObject.ContactUserId == sessionRequestObject.InitiatorUserId)
            {
                return;
            }

            // Here the main page is expected to be a MasterDetailPage, and the session page is
            // pushed onto its Detail stack with animation.
            var navigation = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation;
            await navigation.PushAsync(new SessionProviderPage()
            {
                BindingContext = new SessionProviderViewModel(navigation, sessionRequestObject)
            });
        }

        /// <summary>
        /// Handles the back button by raising OnBackButtonClicked while holding the shared IsBusy
        /// flag.
        /// </summary>
        public override async void ExecuteOnBackButtonClickCommand(object parameter)
        {
            // A back press during a load or another busy action is ignored, not queued.
            if (IsBusy)
                return;

            IsBusy = true;
            OnBackButtonClickCommand.ChangeCanExecute();
            try
            {
                // With no subscriber the event is null, so Invoke throws a NullReferenceException,
                // which the catch absorbs.
                OnBackButtonClicked.Invoke();
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
            finally
            {
                // IsBusy is always cleared and CanExecute refreshed, so the back button works
                // again after a failed handler.
                IsBusy = false;
                OnBackButtonClickCommand.ChangeCanExecute();
            }
        }
    }
}
