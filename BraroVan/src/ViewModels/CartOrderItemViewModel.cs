/*
 * Backs a Xamarin.Forms page that shows one cart or order line, either an expert or a service, and
 * lets the member pay for it, start a chat or phone session, message the expert or edit the
 * reading details. The constructor classifies the passed cart item as billed or unbilled and as
 * expert or service, then fires the read command. That command loads the expert profile, the cart
 * or order prices and the person details through IDataService. For unbilled experts it then runs
 * AssignValuesFromCatalogExpertOnLoad, which works out online status, tab visibility and
 * selection, and the INR/USD prices that the session and payment commands later read from
 * CatalogExpert. Each command handler finds the navigation stack from the app's main page and
 * pushes the next page with a newly built view model; most of them guard against re-entry with
 * IsBusy.
 */
using System;
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Services;
using Xamarin.Forms;
using BraroVan.Statics;
using BraroVan.Helpers;
using BraroVan.classes;
using BraroVan.Pages;
using BraroVan.Pages.Services;
using BraroVan.ViewModels.Base;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// IsBusy, IsInitialized, Navigation and OnPropertyChanged come from BaseViewModel; every
    /// property here raises its change notification after storing the value, so bindings refresh on
    /// each assignment.
    /// </summary>
    public class CartOrderItemViewModel : BaseViewModel
    {
        #region Defintions and Declarations

        /// <summary>
        /// Backs Name, not Title; Title is stored in the base class.
        /// </summary>
        private string pageTitle;
        private readonly IDataService _DataService;
        /// <summary>
        /// Refreshed from SignalRCore.Current each time a chat or phone session is started; the
        /// session page is pushed only while it is true.
        /// </summary>
        private bool isSignalRClientConnected;

        /// <summary>
        /// Starts as an empty Expert created in the constructor and is replaced by the profile read
        /// from the data service only for unbilled expert items; the load and pricing code writes
        /// derived fields into this object directly rather than through the property setter.
        /// </summary>
        Expert catalogExpert;
        obShoppingCart catalogShoppingCart = null;

        SessionCommMode chatSessionCommMode;
        SessionChargeType sessionChargeTypePerMin;
        SessionChargeType sessionChargeTypePerSession;
        SessionChargeType sessionChargeTypeQ1;
        SessionChargeType sessionChargeTypeQ3;
        SessionChargeType sessionChargeTypeQ5;

        /// <summary>
        /// These three rate flags are only ever set to true, during load, when the matching expert
        /// rate is above zero.
        /// </summary>
        bool isByMinuteRateProvided = false;
        bool isBySessionRateProvided = false;
        bool isByQuestionRateProvided = false;

        /// <summary>
        /// Tab visibility and selection flags start false and are turned on during load; nothing in
        /// this class turns them back off.
        /// </summary>
        bool isTabChatVisible;
        bool isTabPhoneVisible;
        bool isTabEmailVisible;
        bool isTabChatSelected;
        bool isTabPhoneSelected;
        bool isTabEmailSelected;

        bool isChatCCPMSelected;
        bool isChatCCPCSelected;
        bool isTabCCPMVisible;
        bool isTabCCPCVisible;
        bool isTabCCPEVisible;

        bool isTabSessionSelected;
        bool isTabMinuteSelected;

        bool showChatButton = false;
        bool showPhoneButton = false;
        /// <summary>
        /// Null means no communication-mode filter, so AssignServiceChargesInINRAndUSD shows
        /// buttons by online status alone; a value restricts the buttons to that mode.
        /// </summary>
        SessionCommMode? showExpertsForCommMode;

        /// <summary>
        /// Only read here: it supplies the reference id for session requests, and the email-reading
        /// payment command needs it to be set.
        /// </summary>
        obPostRequest catalogPostedRequest = null;
        obReadingDetails catalogReadingDetails = null;
        ShoppingPersonBasicDetails catalogShoppingPersonDetails = null;

        bool isCaseExpert;
        bool isCaseService;
        bool isScreenNameSupplierVisible;

        /// <summary>
        /// Starts true and is cleared only in the finally block of the read command, so a cart item
        /// of neither expert nor service type leaves the page in its loading state.
        /// </summary>
        private bool isLoadingDataOnLoad = true;
        private bool isItemBilled;
        private bool isExpertCommModesToBeShown = false;

        /// <summary>
        /// Both currency fields start as USD; during load the icon is replaced with a symbol for
        /// INR or USD.
        /// </summary>
        private string selectedDisplayCurrency = "USD";
        private string selectedDisplayCurrencyIcon = "USD";

        /// <summary>
        /// Set to true during load when the expert was seen on messenger within the last 75
        /// minutes; no code here sets it back to false.
        /// </summary>
        bool IsExpertOnline;

        public EventAggregator eventAggregator;

        #endregion

        #region Public Properties

        public string Name
        {
            get { return pageTitle; }
            set
            {
                pageTitle = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Hides the base Title with new: reads through this view model fall back to "Expert" when
        /// no title has been set, while writes go straight to the base property.
        /// </summary>
        public new string Title
        {
            get { return base.Title ?? "Expert"; }
            set { base.Title = value; }
        }

        public bool IsSignalRClientConnected
        {
            get { return isSignalRClientConnected; }
            set
            {
                isSignalRClientConnected = value;
                OnPropertyChanged(nameof(IsSignalRClientConnected));
            }
        }

        public Expert CatalogExpert
        {
            get { return catalogExpert; }
            set
            {
                catalogExpert = value;
                OnPropertyChanged(nameof(CatalogExpert));
            }
        }

        public obShoppingCart CatalogShoppingCart
        {
            get { return catalogShoppingCart; }
            set
            {
                catalogShoppingCart = value;
                OnPropertyChanged(nameof(CatalogShoppingCart));
            }
        }

        public SessionCommMode ChatSessionCommMode
        {
            get { return chatSessionCommMode; }
            set
            {
                chatSessionCommMode = value;
                OnPropertyChanged(nameof(ChatSessionCommMode));
            }
        }

        public SessionChargeType SessionChargeTypePerMin
        {
            get { return sessionChargeTypePerMin; }
            set
            {
                sessionChargeTypePerMin = value;
                OnPropertyChanged(nameof(SessionChargeTypePerMin));
            }
        }

        public SessionChargeType SessionChargeTypePerSession
        {
            get { return sessionChargeTypePerSession; }
            set
            {
                sessionChargeTypePerSession = value;
                OnPropertyChanged(nameof(SessionChargeTypePerSession));
            }
        }

        public SessionChargeType SessionChargeTypeQ1
        {
            get { return sessionChargeTypeQ1; }
            set
            {
                sessionChargeTypeQ1 = value;
                OnPropertyChanged(nameof(SessionChargeTypeQ1));
            }
        }

        public SessionChargeType SessionChargeTypeQ3
        {
            get { return sessionChargeTypeQ3; }
            set
            {
                sessionChargeTypeQ3 = value;
                OnPropertyChanged(nameof(SessionChargeTypeQ3));
            }
        }

        public SessionChargeType SessionChargeTypeQ5
        {
            get { return sessionChargeTypeQ5; }
            set
            {
                sessionChargeTypeQ5 = value;
                OnPropertyChanged(nameof(SessionChargeTypeQ5));
            }
        }

        public bool IsByMinuteRateProvided
        {
            get { return isByMinuteRateProvided; }
            set
            {
                isByMinuteRateProvided = value;
                OnPropertyChanged(nameof(IsByMinuteRateProvided));
            }
        }

        public bool IsBySessionRateProvided
        {
            get { return isBySessionRateProvided; }
            set
            {
                isBySessionRateProvided = value;
                OnPropertyChanged(nameof(IsBySessionRateProvided));
            }
        }

        public bool IsByQuestionRateProvided
        {
            get { return isByQuestionRateProvided; }
            set
            {
                isByQuestionRateProvided = value;
                OnPropertyChanged(nameof(IsByQuestionRateProvided));
            }
        }

        public string SelectedDisplayCurrency
        {
            get { return selectedDisplayCurrency; }
            set
            {
                selectedDisplayCurrency = value;
                OnPropertyChanged(nameof(SelectedDisplayCurrency));
            }
        }

        public string SelectedDisplayCurrencyIcon
        {
            get { return selectedDisplayCurrencyIcon; }
            set
            {
                selectedDisplayCurrencyIcon = value;
                OnPropertyChanged(nameof(SelectedDisplayCurrencyIcon));
            }
        }

        public bool IsTabChatVisible
        {
            get { return isTabChatVisible; }
            set
            {
                isTabChatVisible = value;
                OnPropertyChanged(nameof(IsTabChatVisible));
            }
        }

        public bool IsTabPhoneVisible
        {
            get { return isTabPhoneVisible; }
            set
            {
                isTabPhoneVisible = value;
                OnPropertyChanged(nameof(IsTabPhoneVisible));
            }
        }

        public bool IsTabEmailVisible
        {
            get { return isTabEmailVisible; }
            set
            {
                isTabEmailVisible = value;
                OnPropertyChanged(nameof(IsTabEmailVisible));
            }
        }

        public bool IsTabChatSelected
        {
            get { return isTabChatSelected; }
            set
            {
                isTabChatSelected = value;
                OnPropertyChanged(nameof(IsTabChatSelected));
            }
        }

        public bool IsTabPhoneSelected
        {
            get { return isTabPhoneSelected; }
            set
            {
                isTabPhoneSelected = value;
                OnPropertyChanged(nameof(IsTabPhoneSelected));
            }
        }

        public bool IsTabEmailSelected
        {
            get { return isTabEmailSelected; }
            set
            {
                isTabEmailSelected = value;
                OnPropertyChanged(nameof(IsTabEmailSelected));
            }
        }

        public bool IsChatCCPMSelected
        {
            get { return isChatCCPMSelected; }
            set
            {
                isChatCCPMSelected = value;
                OnPropertyChanged(nameof(IsChatCCPMSelected));
            }
        }

        public bool IsChatCCPCSelected
        {
            get { return isChatCCPCSelected; }
            set
            {
                isChatCCPCSelected = value;
                OnPropertyChanged(nameof(IsChatCCPCSelected));
            }
        }

        public bool IsTabCCPMVisible
        {
            get { return isTabCCPMVisible; }
            set
            {
                isTabCCPMVisible = value;
                OnPropertyChanged(nameof(IsTabCCPMVisible));
            }
        }

        public bool IsTabCCPCVisible
        {
            get { return isTabCCPCVisible; }
            set
            {
                isTabCCPCVisible = value;
                OnPropertyChanged(nameof(IsTabCCPCVisible));
            }
        }

        public bool IsTabCCPEVisible
        {
            get { return isTabCCPEVisible; }
            set
            {
                isTabCCPEVisible = value;
                OnPropertyChanged(nameof(IsTabCCPEVisible));
            }
        }

        public bool IsTabSessionSelected
        {
            get { return isTabSessionSelected; }
            set
            {
                isTabSessionSelected = value;
                OnPropertyChanged(nameof(IsTabSessionSelected));
            }
        }

        public bool IsTabMinuteSelected
        {
            get { return isTabMinuteSelected; }
            set
            {
                isTabMinuteSelected = value;
                OnPropertyChanged(nameof(IsTabMinuteSelected));
            }
        }

        public bool ShowChatButton
        {
            get { return showChatButton; }
            set
            {
                showChatButton = value;
                OnPropertyChanged(nameof(ShowChatButton));
            }
        }

        public bool ShowPhoneButton
        {
            get { return showPhoneButton; }
            set
            {
                showPhoneButton = value;
                OnPropertyChanged(nameof(ShowPhoneButton));
            }
        }

        public SessionCommMode? ShowExpertsForCommMode
        {
            get { return showExpertsForCommMode; }
            set
            {
                showExpertsForCommMode = value;
                OnPropertyChanged(nameof(ShowExpertsForCommMode));
            }
        }

        public obPostRequest CatalogPostedRequest
        {
            get { return catalogPostedRequest; }
            set
            {
                catalogPostedRequest = value;
                OnPropertyChanged(nameof(CatalogPostedRequest));
            }
        }

        public obReadingDetails CatalogReadingDetails
        {
            get { return catalogReadingDetails; }
            set
            {
                catalogReadingDetails = value;
                OnPropertyChanged(nameof(CatalogReadingDetails));
            }
        }

        public ShoppingPersonBasicDetails CatalogShoppingPersonDetails
        {
            get { return catalogShoppingPersonDetails; }
            set
            {
                catalogShoppingPersonDetails = value;
                OnPropertyChanged(nameof(CatalogShoppingPersonDetails));
            }
        }

        public bool IsCaseExpert
        {
            get { return isCaseExpert; }
            set
            {
                isCaseExpert = value;
                OnPropertyChanged(nameof(IsCaseExpert));
            }
        }

        public bool IsCaseService
        {
            get { return isCaseService; }
            set
            {
                isCaseService = value;
                OnPropertyChanged(nameof(IsCaseService));
            }
        }

        public bool IsScreenNameSupplierVisible
        {
            get { return isScreenNameSupplierVisible; }
            set
            {
                isScreenNameSupplierVisible = value;
                OnPropertyChanged(nameof(IsScreenNameSupplierVisible));
            }
        }

        public bool IsLoadingDataOnLoad
        {
            get { return isLoadingDataOnLoad; }
            set
            {
                isLoadingDataOnLoad = value;
                OnPropertyChanged(nameof(IsLoadingDataOnLoad));
            }
        }

        public bool IsItemBilled
        {
            get { return isItemBilled; }
            set
            {
                isItemBilled = value;
                OnPropertyChanged(nameof(IsItemBilled));
            }
        }

        public bool IsExpertCommModesToBeShown
        {
            get { return isExpertCommModesToBeShown; }
            set
            {
                isExpertCommModesToBeShown = value;
                OnPropertyChanged(nameof(IsExpertCommModesToBeShown));
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the data service, then classifies the cart item and starts loading it; with a
        /// null cart item nothing is loaded and the page stays in its loading state.
        /// </summary>
        public CartOrderItemViewModel(obShoppingCart _obShoppingCart) : base(null, null)
        {
            _DataService = new DataService();

            // Returns early if the base already marks this instance as initialized, in which case
            // the cart item is not stored.
            if (IsInitialized)
                return;

            IsInitialized = true;

            CatalogShoppingCart = _obShoppingCart;
            if (CatalogShoppingCart != null)
            {

                // An item counts as billed when it carries a non-empty BillingRefId: null or ""
                // means unbilled, and any other text means billed and switches the read command to
                // order data.
                if ((CatalogShoppingCart.BillingRefId == null) || (CatalogShoppingCart.BillingRefId == ""))
                    IsItemBilled = false;
                else
                {
                    IsItemBilled = true;
                    IsExpertCommModesToBeShown = false;
                }

                // Gives bindings an object before loading; billed expert items keep this empty
                // Expert because the profile is read only for unbilled experts.
                CatalogExpert = new Expert();

                // Every branch sets the case flag and the title and fires the read command; only
                // the unbilled expert path turns the communication modes on.
                if (IsItemBilled == false)
                {
                    if (CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Expert)
                    {
                        IsCaseExpert = true;
                        IsExpertCommModesToBeShown = true;
                        Title = CatalogShoppingCart.ScreenNameSupplier;
                        // Execute runs the async void handler synchronously up to its first await,
                        // so the constructor returns while the reads are still in progress.
                        ReadExpertNCartOrderItemNReadindDetailsCommand.Execute(null);
                    }
                    else if (CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Service)
                    {
                        IsExpertCommModesToBeShown = false;
                        IsCaseService = true;
                        Title = CatalogShoppingCart.ItemName;
                        ReadExpertNCartOrderItemNReadindDetailsCommand.Execute(null);
                    }
                }
                else if (IsItemBilled == true)
                {
                    if (CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Expert)
                    {
                        IsCaseExpert = true;
                        Title = CatalogShoppingCart.ScreenNameSupplier;
                        ReadExpertNCartOrderItemNReadindDetailsCommand.Execute(null);
                    }
                    else if (CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Service)
                    {
                        IsCaseService = true;
                        Title = CatalogShoppingCart.ItemName;
                        ReadExpertNCartOrderItemNReadindDetailsCommand.Execute(null);
                    }
                }
            }

        }
        #endregion

        #region Page on load functions

        /// <summary>
        /// Runs right after the read command has loaded the expert profile. The order is needed:
        /// the online flag must be set before tab visibility, and tab visibility together with the
        /// chat and phone buttons must be set before the default tab is chosen.
        /// </summary>
        private void AssignValuesFromCatalogExpertOnLoad()
        {
            // Overwrites the title set in the constructor with the profile's screen name.
            Title = CatalogExpert.ScreenName;

            AssignServiceChargesInINRAndUSD();

            // Minutes elapsed between the server's current time and the expert's last
            // messenger-online time; for example, 10:30 against 10:00 gives 30.0.
            double minDiff = (Convert.ToDateTime(CatalogExpert.CurrentDate) - Convert.ToDateTime(CatalogExpert.OnlineStatusMessengerOn)).TotalMinutes;

            // The expert counts as online only when messenger is on and that gap lies strictly
            // between 0 and 75 minutes, so 30 qualifies while 0, 75 or a negative gap do not.
            if ((CatalogExpert.OnlineStatusMessenger == true) && (minDiff > 0.0d) && (minDiff < 75.0d))
            {
                IsExpertOnline = true;
            }

            HandleTabsVisibilityOnLoad();

            if (IsExpertOnline == true && CatalogExpert.IsAvailableForChat == true)
                ShowChatButton = true;

            // The phone button also needs the phone service not to be marked temporarily
            // unavailable.
            if (IsExpertOnline == true && CatalogExpert.IsAvailableForPhone == true && CatalogExpert.PhoneServiceStatus != PhoneServiceStatus.TemporarilyUnAvailable)
                ShowPhoneButton = true;

            HandleTabsSelectedOnLoad();

            // Exposes fixed enum values to the page, so each rate control can pass its own charge
            // type.
            ChatSessionCommMode = SessionCommMode.ChatForTextCommunication;
            SessionChargeTypePerMin = SessionChargeType.PerMinute;
            SessionChargeTypePerSession = SessionChargeType.PerSession;
            SessionChargeTypeQ1 = SessionChargeType.Per1Question;
            SessionChargeTypeQ3 = SessionChargeType.Per3Questions;
            SessionChargeTypeQ5 = SessionChargeType.Per5Questions;

            // The question-rate flag is driven by the three-question price CCP3Q, not by the
            // single-question price.
            if (CatalogExpert.CCPM > 0)
                IsByMinuteRateProvided = true;

            if (CatalogExpert.CCPC > 0)
                IsBySessionRateProvided = true;

            if (CatalogExpert.CCP3Q > 0)
                IsByQuestionRateProvided = true;

            // Only INR and USD map to a symbol; any other currency leaves the icon unchanged.
            if (SelectedDisplayCurrency == "INR")
                SelectedDisplayCurrencyIcon = "Rs";
            else if (SelectedDisplayCurrency == "USD")
                SelectedDisplayCurrencyIcon = "$";
        }

        /// <summary>
        /// Besides prices, this sets the expert's chat, phone, email and message button flags from
        /// the online status that ExpertFunctions returns, and it selects the expert's own tabs
        /// when a mode filter is active.
        /// </summary>
        private void AssignServiceChargesInINRAndUSD()
        {
            var clsExpertFunctions = new ExpertFunctions();
            var objExpertOnlineStatus =
                clsExpertFunctions.ReturnExpertOnlineStatus(CatalogExpert.OnlineStatusMessenger,
                CatalogExpert.OnlineStatusMessengerOn,
                CatalogExpert.InSessionStatus,
                CatalogExpert.InSessionStatusOn,
                CatalogExpert.IsAvailableForChat,
                CatalogExpert.IsAvailableForPhone,
                CatalogExpert.IsChatPipeOn,
                CatalogExpert.IsPhonePipeOn,
                CatalogExpert.CurrentDate,
                CatalogExpert.PhoneServiceStatus
            );

            // With no filter, chat and phone come from the online status and the email button is
            // shown only as a fallback when neither chat nor phone is available.
            if (ShowExpertsForCommMode == null)
            {
                CatalogExpert.ShowChatButton = objExpertOnlineStatus.showChatButton;
                CatalogExpert.ShowPhoneButton = objExpertOnlineStatus.showPhoneButton;

                if (CatalogExpert.ShowChatButton || CatalogExpert.ShowPhoneButton)
                    CatalogExpert.ShowEmailButton = false;
                else
                    CatalogExpert.ShowEmailButton = true;
            }
            else
            {
                // In filtered modes the message button is the fallback whenever the filtered
                // mode's own button is off; for example, with the chat filter on and the expert
                // offline for chat, only the message button is shown.
                if (ShowExpertsForCommMode == SessionCommMode.ChatForTextCommunication)
                {
                    CatalogExpert.ShowChatButton = objExpertOnlineStatus.showChatButton;
                    CatalogExpert.ShowPhoneButton = false;
                    CatalogExpert.ShowEmailButton = false;
                    if (CatalogExpert.ShowChatButton)
                        CatalogExpert.ShowMessageButton = false;
                    else
                        CatalogExpert.ShowMessageButton = true;
                    CatalogExpert.IsTabMinuteSelected = true;
                    CatalogExpert.IsTabSessionSelected = false;
                    CatalogExpert.IsTabEmailSelected = false;
                }
                if (ShowExpertsForCommMode == SessionCommMode.PhoneForVoiceCommunication)
                {
                    CatalogExpert.ShowChatButton = false;
                    CatalogExpert.ShowPhoneButton = objExpertOnlineStatus.showPhoneButton;
                    CatalogExpert.ShowEmailButton = false;
                    if (CatalogExpert.ShowPhoneButton)
                        CatalogExpert.ShowMessageButton = false;
                    else
                        CatalogExpert.ShowMessageButton = true;
                    CatalogExpert.IsTabMinuteSelected = true;
                    CatalogExpert.IsTabSessionSelected = false;
                    CatalogExpert.IsTabEmailSelected = false;
                }
                // The email filter never uses online status: it shows the email button when the
                // expert has email readings switched on, and the message button otherwise.
                if (ShowExpertsForCommMode == SessionCommMode.ByEmail)
                {
                    CatalogExpert.ShowChatButton = false;
                    CatalogExpert.ShowPhoneButton = false;
                    //Default to email button
                    if (CatalogExpert.IsCCPEOn)
                    {
                        CatalogExpert.ShowEmailButton = true;
                        CatalogExpert.ShowMessageButton = false;
                    }
                    else
                    {
                        CatalogExpert.ShowEmailButton = false;
                        CatalogExpert.ShowMessageButton = true;
                    }
                    CatalogExpert.IsTabMinuteSelected = false;
                    CatalogExpert.IsTabSessionSelected = false;
                    CatalogExpert.IsTabEmailSelected = true;
                }
            }

            // ShowOnline is only ever set to true here, when either the chat or the phone button
            // ended up visible.
            if ((CatalogExpert.ShowChatButton) || (CatalogExpert.ShowPhoneButton))
                CatalogExpert.ShowOnline = true;

            // Every session built from this page is marked as paid.
            CatalogExpert.ExpertSessionPaidType = SessionPaidType.Paid;

            // INR display prices are derived from each raw rate, using the expert's exchange rate,
            // DollarLoad and primary currency.
            CatalogExpert.CCPMINR = clsExpertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCPM, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCPCINR = clsExpertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCPC, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCPQINR = clsExpertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCPQ, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCP3QINR = clsExpertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCP3Q, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCP5QINR = clsExpertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCP5Q, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCPEINR = clsExpertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCPE, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);

            // USD prices are derived from the INR values just computed, with "INR" passed as the
            // source currency, so these lines must run after the INR block.
            CatalogExpert.CCPMUSD = clsExpertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPMINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCPCUSD = clsExpertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPCINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCPQUSD = clsExpertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPQINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCP3QUSD = clsExpertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCP3QINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCP5QUSD = clsExpertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCP5QINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCPEUSD = clsExpertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPEINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
        }

        /// <summary>
        /// Shows each communication tab from the online flag and the expert's rates; it must run
        /// after the online flag is set.
        /// </summary>
        private void HandleTabsVisibilityOnLoad()
        {
            if (IsExpertOnline == true && CatalogExpert.IsAvailableForChat == true)
                IsTabChatVisible = true;

            // The phone tab needs a per-minute rate above zero, which the phone button itself does
            // not check.
            if ((IsExpertOnline == true) && (CatalogExpert.CCPM > 0) && (CatalogExpert.IsAvailableForPhone == true) && (CatalogExpert.PhoneServiceStatus != PhoneServiceStatus.TemporarilyUnAvailable))
                IsTabPhoneVisible = true;

            // The email tab depends only on a positive email rate and the email switch, not on
            // online status.
            if ((CatalogExpert.CCPE > 0) && (CatalogExpert.IsCCPEOn == true))
                IsTabEmailVisible = true;
        }

        /// <summary>
        /// Defaults the chat charge to per-minute and selects at most one tab.
        /// </summary>
        private void HandleTabsSelectedOnLoad()
        {
            IsChatCCPMSelected = true;
            IsChatCCPCSelected = false;

            // Priority is email, then chat, then phone; for example, an expert with both email and
            // chat tabs visible opens on the email tab.
            if (IsTabEmailVisible) IsTabEmailSelected = true;
            else if ((ShowChatButton == true) && (IsTabChatVisible == true)) IsTabChatSelected = true;
            else if ((ShowPhoneButton == true) && (IsTabPhoneVisible == true)) IsTabPhoneSelected = true;
        }

        #endregion

        #region Raise Service Request Commands and Methods

        Command initiateCallCommand;
        /// <summary>
        /// Created lazily on first access and cached, so the view always binds to the same Command
        /// instance.
        /// </summary>
        public Command InitiateCallCommand =>
          initiateCallCommand ?? (initiateCallCommand = new Command<object>(ExecuteCall));

        /// <summary>
        /// Thin wrapper that starts a voice session through the shared session builder; the chat
        /// wrapper below differs only in the mode it passes.
        /// </summary>
        private async void ExecuteCall(object parameter)
        {
            ExecuteStartChatCallCommand(parameter, SessionCommMode.PhoneForVoiceCommunication);
        }

        Command initiateChatCommand;
        public Command InitiateChatCommand =>
            initiateChatCommand ?? (initiateChatCommand = new Command<object>(ExecuteInitiateChatCommand));

        private async void ExecuteInitiateChatCommand(object parameters)
        {
            ExecuteStartChatCallCommand(parameters, SessionCommMode.ChatForTextCommunication);
        }

        //CCPC = CostPerSession
        //CCP3Q = CostPer3Questions
        //CCP5Q = CostPer5Questions
        //CCPQ = CostPerQuestion

        //SRT_CCPM = 1
        //SRT_CCPC = 5
        //SRT_CCP1Q = 2
        //SRT_CCP3Q = 3
        //SRT_CCP5Q = 4
        private async void ExecuteStartChatCallCommand(object parameters, SessionCommMode sesscommmode)
        {
            // Builds a SessionRequestObject from the expert's rates and the current tab choices
            // and pushes the session page only when SignalR is connected; any exception shows a
            // generic error alert.
            try
            {
                // A member cannot start a session with their own expert profile; the command
                // returns silently in that case.
                if (CatalogExpert.UserId == App.member.Id)
                    return;

                // Later checks override earlier ones, so a selected phone tab forces per-minute
                // even when the per-session chat option is chosen; with nothing selected the type
                // stays NA and SessionFees keeps its default.
                SessionChargeType sessionChargeType = SessionChargeType.NA;

                if (IsChatCCPMSelected == true)
                    sessionChargeType = SessionChargeType.PerMinute;
                if (IsChatCCPCSelected == true)
                    sessionChargeType = SessionChargeType.PerSession;
                if (IsTabPhoneSelected == true)
                    sessionChargeType = SessionChargeType.PerMinute;

                var objSessionRequestObject = new SessionRequestObject();
                // Only PerMinute, PerSession or NA are assigned above, so in this method the fee
                // comes from CCPM or CCPC, or stays at its default.
                if (sessionChargeType == SessionChargeType.PerMinute)
                    objSessionRequestObject.SessionFees = CatalogExpert.CCPM;
                else if (sessionChargeType == SessionChargeType.PerSession)
                    objSessionRequestObject.SessionFees = CatalogExpert.CCPC;
                else if (sessionChargeType == SessionChargeType.Per1Question)
                    objSessionRequestObject.SessionFees = CatalogExpert.CCPQ;
                else if (sessionChargeType == SessionChargeType.Per3Questions)
                    objSessionRequestObject.SessionFees = CatalogExpert.CCP3Q;
                else if (sessionChargeType == SessionChargeType.Per5Questions)
                    objSessionRequestObject.SessionFees = CatalogExpert.CCP5Q;

                objSessionRequestObject.InitiatorUserId = App.member.Id;
                objSessionRequestObject.ContactUserId = CatalogExpert.UserId;
                objSessionRequestObject.InitiatorScreenName = App.member.ScreenName;
                objSessionRequestObject.ContactScreenName = CatalogExpert.ScreenName;
                objSessionRequestObject.SessionChargeType = sessionChargeType;
                objSessionRequestObject.SessionCommMode = sesscommmode;
                objSessionRequestObject.SessionPaidType = CatalogExpert.ExpertSessionPaidType;
                objSessionRequestObject.ExchangeRateUSDToINRSingle = CatalogExpert.ExchangeRateUSDToINRSingle;
                objSessionRequestObject.ContactPrimaryCurrency = CatalogExpert.PrimaryCurrency;
                objSessionRequestObject.PreDefinedPaidDuration = (int)CatalogExpert.CCT;

                // New requests start in the configuration state before being handed to the session
                // page.
                objSessionRequestObject.InviteRequestStatus = SessionInviteRequestStatus.OnConfiguration;

                objSessionRequestObject.ExpertImageUrlSmall = CatalogExpert.ThumbnailImageUrl;
                objSessionRequestObject.ContactImageUrl = CatalogExpert.ThumbnailImageUrl;

                //Assign Fees 
                var clsExpertFunctions = new ExpertFunctions();
                // Unlike the on-load prices, the USD fee here is derived from the raw fee and the
                // expert's primary currency, not from the INR value.
                objSessionRequestObject.SessionFeesINR = clsExpertFunctions.ReturnExpertDisplayPriceINR(objSessionRequestObject.SessionFees, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
                objSessionRequestObject.SessionFeesUSD = clsExpertFunctions.ReturnExpertDisplayPriceUSD(objSessionRequestObject.SessionFees, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);

                // Session requests built here always carry item id "1" with the Product type,
                // whatever the cart item is.
                objSessionRequestObject.ItemId = "1";
                objSessionRequestObject.ItemIdType = ShoppingCartItemIdType.Product;

                // A posted request takes priority as the reference; otherwise the cart item's
                // reference is copied, and with neither present RefId is left unset.
                if (CatalogPostedRequest != null)
                {
                    objSessionRequestObject.RefId = CatalogPostedRequest.PostRequestId;
                    objSessionRequestObject.RefIdType = ShoppingCartRefIdType.TarotReading_Request;
                }
                else if (CatalogShoppingCart != null)
                {
                    objSessionRequestObject.RefId = CatalogShoppingCart.RefId;
                    objSessionRequestObject.RefIdType = CatalogShoppingCart.RefIdType;
                }

                // Copies the expert's DollarLoad and exchange rate into app-wide state,
                // overwriting whatever an earlier session stored there.
                App.appObject.DollarLoad = CatalogExpert.DollarLoad;
                App.appObject.ExchangeRateUSDToINRSingle = CatalogExpert.ExchangeRateUSDToINRSingle;

                // Wrapped separately so that an exception from SignalRCore.Current counts as
                // disconnected instead of aborting the whole request.
                try
                {
                    if (SignalRCore.Current.IsConnected)
                        IsSignalRClientConnected = true;
                    else
                        IsSignalRClientConnected = false;
                }
                catch (Exception ex)
                {
                    IsSignalRClientConnected = false;
                }



                // When disconnected the method ends here with no navigation and no message to the
                // user.
                if (IsSignalRClientConnected)
                {
                    var sesspage = new SessionProviderPage();

                    // The session view model receives the request object and this view model's
                    // Navigation; Navigation is also assigned explicitly afterwards.
                    var sesspageviewmodel = new SessionProviderViewModel(Navigation, objSessionRequestObject);
                    sesspageviewmodel.Navigation = Navigation;

                    sesspage.BindingContext = sesspageviewmodel;

                    // Uses the main page as the navigation stack when it is a CRMNavigationPage,
                    // otherwise the Detail of a RootPage; a main page of any other type makes nav
                    // null, and the push throws into the outer catch.
                    var nav = Application.Current.MainPage as CRMNavigationPage;
                    if (nav == null)
                        nav = ((Application.Current.MainPage as RootPage).Detail as CRMNavigationPage);

                    await nav.Navigation.PushAsync(sesspage);
                }
                
            }
            catch (Exception ex)
            {
                // A single catch covers building the request and navigating, so any failure shows
                // the same generic alert.
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to start the session. Please try again.", "OK");
            }
        }

        #endregion

        #region Navigate To Browse Services Page Commands and Methods

        Command redirectToServicesCommand;

        public Command RedirectToServicesCommand =>
            redirectToServicesCommand ?? (redirectToServicesCommand = new Command<object>(ExecuteRedirectToServicesCommand));

        /// <summary>
        /// Only sets back-button and menu visibility flags on a new MainViewIconVisibility
        /// instance; no navigation happens in this handler.
        /// </summary>
        private async void ExecuteRedirectToServicesCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            // The command has no canExecute delegate, so it stays executable; raising
            // CanExecuteChanged only refreshes the UI, and the IsBusy check is what blocks a
            // second run.
            RedirectToServicesCommand.ChangeCanExecute();
            try
            {
                var clsMainViewIconVisibility = new MainViewIconVisibility();
                clsMainViewIconVisibility.IsBackButtonVisible = true;
                clsMainViewIconVisibility.IsMenuIconVisible = false;
                clsMainViewIconVisibility.IsOnPageMenuBarVisible = false;
            }
            catch (Exception ex)
            {
                // Errors are swallowed here: the message is read into a local and no alert is
                // shown.
                var msg = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                RedirectToServicesCommand.ChangeCanExecute();
            }
        }
        #endregion

        #region Categories Top Menu Item clicked Commands and Methods

        Command topMenuItemClickCommand;
        public Command TopMenuItemClickCommand =>
            topMenuItemClickCommand ?? (topMenuItemClickCommand = new Command<object>(ExecuteTopMenuItemClickCommand));

        private async void ExecuteTopMenuItemClickCommand(object parameters)
        {
            // Only the parameter "Readings" does anything; any other value, including null (which
            // Convert.ToString turns into an empty string), is ignored.
            if (Convert.ToString(parameters) == "Readings") //This is to open the Reading Categories List
            {
                var nav = Application.Current.MainPage as CRMNavigationPage;
                if (nav == null)
                    nav = ((Application.Current.MainPage as RootPage).Detail as CRMNavigationPage);

                var navinst = nav.Navigation;

                var nextPage = new ServicesListPage();
                // The services list page receives the current expert, which is still the empty
                // placeholder for billed items.
                nextPage.BindingContext = new ServicesListViewModel(navinst,CatalogExpert);
                await navinst.PushAsync(nextPage);

            }
        }

        #endregion

        #region Email To Expert Commands and Methods

        Command initiateSendEmailCommand;
        public Command InitiateSendEmailCommand =>
            initiateSendEmailCommand ?? (initiateSendEmailCommand = new Command<object>(ExecuteInitiateSendEmailCommand));

        /// <summary>
        /// Opens the message thread with this expert; it has no IsBusy guard, so repeated taps can
        /// push several pages.
        /// </summary>
        private async void ExecuteInitiateSendEmailCommand(object parameters)
        {
            // The self-check runs outside the try, so a null App.member or CatalogExpert throws
            // here instead of showing the alert.
            if (CatalogExpert.UserId == App.member.Id)
                return;

            try
            {
                
                var nav = Application.Current.MainPage as CRMNavigationPage;
                if (nav == null)
                    nav = ((Application.Current.MainPage as RootPage).Detail as CRMNavigationPage);

                var nextpage = new ThreadMessagesPage();
                // Only the expert is passed; the other four constructor arguments are null.
                nextpage.BindingContext = new ThreadMessagesViewModel(null, catalogExpert, null, null, null);

                // The second argument disables the push animation.
                await nav.Navigation.PushAsync(nextpage,false);
                
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to open messages. Please try again.", "OK");
            }

        }

        #endregion

        #region Proceed For Payment For Email Reading Commands and Methods

        Command proceedForReadingPaymentCommand;
        public Command ProceedForReadingPaymentCommand =>
            proceedForReadingPaymentCommand ?? (proceedForReadingPaymentCommand = new Command<object>(ExecuteProceedForReadingPaymentCommand));

        /// <summary>
        /// Builds a new cart line for an email reading at the expert's email rate, adds it through
        /// the data service, stores the reading person details against the returned cart id, and
        /// only then opens the payment details page.
        /// </summary>
        private async void ExecuteProceedForReadingPaymentCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            ProceedForReadingPaymentCommand.ChangeCanExecute();
            // CatalogPostedRequest and CatalogReadingDetails must both be set before this runs; a
            // null one throws inside the try, and the error alert is shown.
            try
            {
                //Construct Item
                var objItem = new Item();
                // Uses the CCPE prices computed during load, so price and offer price are
                // identical and no discount applies.
                objItem.PriceINR = CatalogExpert.CCPEINR;
                objItem.PriceUSD = CatalogExpert.CCPEUSD;
                objItem.OfferPriceINR = CatalogExpert.CCPEINR;
                objItem.OfferPriceUSD = CatalogExpert.CCPEUSD;
                objItem.Id = CatalogExpert.Id;
                objItem.ItemIdType = ShoppingCartItemIdType.Expert;
                objItem.ImageUrlSupplier = CatalogExpert.ImageUrl;
                objItem.Weight = 0.0M;
                objItem.Name = "Email Reading";
                objItem.ScreenNameSupplier = CatalogExpert.ScreenName;
                objItem.InfoTypeId = (byte)InfoType.Email;

                // The reference points to the posted request by its Id, whereas session requests
                // use PostRequestId.
                objItem.RefId = CatalogPostedRequest.Id;
                objItem.RefIdType = ShoppingCartRefIdType.TarotReading_Request;

                //Construct objShoppingCart
                obShoppingCart objShoppingCart = new obShoppingCart();
                clsShoppingCart clsShoppingCart = new clsShoppingCart();
                // Quantity 1 with zero extra charge; the helper returns the cart object that is
                // then sent to the server.
                objShoppingCart = clsShoppingCart.ReturnShoppingCartObjectForAddingItem(App.member.Id, objItem.PriceINR, objItem.OfferPriceINR, objItem.PriceUSD, objItem.OfferPriceUSD, objItem.Id, objItem.ItemIdType, 0.0M, 1, objItem.RefId, objItem.RefIdType);

                //Assign Fields from item to shopping cart
                objShoppingCart.ItemName = objItem.Name;
                objShoppingCart.ScreenNameSupplier = objItem.ScreenNameSupplier;
                //Below code should come after screenamesupplier assignment
                if (objItem.ScreenNameSupplier != null)
                    objShoppingCart.ImageUrl = objItem.ImageUrlSupplier;
                else if (objItem.ImageUrl != null)
                    objShoppingCart.ImageUrl = objItem.ImageUrl;

                //Add to obShoppingCart to cart, obtain ID via obShoppingCart - which we need for add billingaddress in ShoppingPersonBasicDetails
                obShoppingCart retobj = new obShoppingCart();
                // The Id returned by the server marks success; a value of 0 or below stops the
                // flow silently without navigating.
                retobj = await _DataService.AddCartItem(objShoppingCart);

                if (Convert.ToInt64(retobj.Id) > 0)
                {
                    objShoppingCart.Id = retobj.Id;

                    //Get ShoppingPersonBasicDetails
                    ShoppingPersonBasicDetails objShoppingPersonBasicDetails = new ShoppingPersonBasicDetails();
                    // Starts from a copy of the reading details, then adds the request message and
                    // links the record to the new cart id.
                    objShoppingPersonBasicDetails = await GetShoppingPersonBasicDetailsFromReadingDetails(CatalogReadingDetails);
                    objShoppingPersonBasicDetails.Message = CatalogPostedRequest.Message;
                    objShoppingPersonBasicDetails.ShoppingCartId = retobj.Id;

                    //Create First Contact in ShoppingPersonBasicDetail
                    ShoppingPersonBasicDetails ShoppingPersonBasicDetail = new ShoppingPersonBasicDetails();
                    ShoppingPersonBasicDetail = objShoppingPersonBasicDetails;
                    // The result of the add call replaces the locally built object, so the
                    // following check sees the server's Id.
                    ShoppingPersonBasicDetail = await _DataService.AddCartFirstPersonDetails(objShoppingPersonBasicDetails);

                    // A non-numeric Id makes TryParse yield 0, so for example "abc" stops the flow
                    // without navigating or showing an alert.
                    if (ShoppingPersonBasicDetail.Id != "")
                    {
                        long myId = 0;
                        long.TryParse(ShoppingPersonBasicDetail.Id, out myId);
                        if (myId > 0)
                        {
                            await RedirectToTransDetailsPage(objShoppingCart);
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to proceed to payment. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                ProceedForReadingPaymentCommand.ChangeCanExecute();
            }
        }
        #endregion

        #region Proceed For Payment Commands and Methods

        Command orderEmailReadingCCPECommand;
        public Command OrderEmailReadingCCPECommand =>
            orderEmailReadingCCPECommand ?? (orderEmailReadingCCPECommand = new Command<object>(ExecuteOrderEmailReadingCCPECommand));

        /// <summary>
        /// Reprices the current cart item at the expert's email rate before opening the payment
        /// details page.
        /// </summary>
        private async void ExecuteOrderEmailReadingCCPECommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            OrderEmailReadingCCPECommand.ChangeCanExecute();
            try
            {
                // This writes into CatalogShoppingCart in place, so the load must have filled
                // CatalogExpert's CCPE prices first.
                CatalogShoppingCart.PriceINR = CatalogExpert.CCPEINR;
                CatalogShoppingCart.PriceUSD = CatalogExpert.CCPEUSD;
                CatalogShoppingCart.OfferPriceINR = CatalogExpert.CCPEINR;
                CatalogShoppingCart.OfferPriceUSD = CatalogExpert.CCPEUSD;
                CatalogShoppingCart.Quantity = 1;
                // Totals are offer price times quantity; with a CCPE of 500 INR and quantity 1 the
                // total is 500.
                CatalogShoppingCart.TotalPriceINR = CatalogShoppingCart.OfferPriceINR * CatalogShoppingCart.Quantity;
                CatalogShoppingCart.TotalPriceUSD = CatalogShoppingCart.OfferPriceUSD * CatalogShoppingCart.Quantity;

                await RedirectToTransDetailsPage(CatalogShoppingCart);
            }

            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to proceed to payment. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                OrderEmailReadingCCPECommand.ChangeCanExecute();
            }
        }

        Command orderServiceCommand;
        public Command OrderServiceCommand =>
            orderServiceCommand ?? (orderServiceCommand = new Command<object>(ExecuteOrderServiceCommand));

        /// <summary>
        /// Sends the cart item as it is, with the prices set during load, to the payment details
        /// page.
        /// </summary>
        private async void ExecuteOrderServiceCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            OrderServiceCommand.ChangeCanExecute();
            try
            {
                await RedirectToTransDetailsPage(CatalogShoppingCart);
            }

            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to proceed to payment. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                OrderServiceCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Copies eight identity and birth fields from the reading details; the method has no
        /// await, so it returns a completed task, and a null argument throws when the task is
        /// awaited.
        /// </summary>
        private async Task<ShoppingPersonBasicDetails> GetShoppingPersonBasicDetailsFromReadingDetails(obReadingDetails obj)
        {
            return new ShoppingPersonBasicDetails()
            {
                FirstName = obj.FirstName,
                LastName = obj.LastName,
                Gender = obj.Gender,
                DateOfBirth = obj.DateOfBirth,
                TimeOfBirth = obj.TimeOfBirth,
                PlaceOfBirth = obj.PlaceOfBirth,
                CountryId = obj.CountryId,
                StateOther = obj.StateOther
            };
        }

        /// <summary>
        /// Shared by the three payment commands: finds the navigation stack the same way as the
        /// other handlers and pushes the payment details page without animation.
        /// </summary>
        private async Task RedirectToTransDetailsPage(obShoppingCart _shoppingCartItem)
        {
            var nav = Application.Current.MainPage as CRMNavigationPage;
            if (nav == null)
                nav = ((Application.Current.MainPage as RootPage).Detail as CRMNavigationPage);

            var navinst = nav.Navigation;

            var nextPage = new TransDetailsPage();
            // Only the navigation and the cart item are passed; the other arguments are null or
            // false.
            nextPage.BindingContext = new TransDetailsViewModel(navinst, null, _shoppingCartItem, null, false);
            await navinst.PushAsync(nextPage,false);
        }

        #endregion

        #region Read Expert, Cart Order Item and Reading Details Commands and Methods

        Command readExpertNCartOrderItemNReadindDetailsCommand;
        public Command ReadExpertNCartOrderItemNReadindDetailsCommand =>
            readExpertNCartOrderItemNReadindDetailsCommand ?? (readExpertNCartOrderItemNReadindDetailsCommand = new Command<object>(ExecuteReadExpertNCartOrderItemNReadindDetailsCommand));

        /// <summary>
        /// Called from the constructor: loads the expert, the cart or order line and the reading
        /// person details in that order, then clears the loading flag even when a step fails.
        /// </summary>
        private async void ExecuteReadExpertNCartOrderItemNReadindDetailsCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            ReadExpertNCartOrderItemNReadindDetailsCommand.ChangeCanExecute();
            try
            {
                // Only unbilled expert items fetch the profile and run the on-load setup; billed
                // items keep the empty expert.
                if ((IsCaseExpert == true) && (IsItemBilled == false))
                {
                    var objExpert = new Expert();
                    objExpert.Id = CatalogShoppingCart.ItemId;
                    CatalogExpert = await _DataService.ReadExpertProfile(objExpert);
                    // Must follow the profile read, because the setup reads online status and
                    // rates from the new CatalogExpert.
                    AssignValuesFromCatalogExpertOnLoad();

                }

                var memberid = App.member.Id;
                var cartId = CatalogShoppingCart.Id;

                obShoppingCart objShoppingCart;
                // Billed items read the order line by OrderItemId and copy only its offer prices;
                // unbilled items read the cart line by cart Id.
                if (IsItemBilled == true)
                {
                    objShoppingCart = await _DataService.ReadOrderItem(memberid, CatalogShoppingCart.OrderItemId);
                    CatalogShoppingCart.OfferPriceINR = objShoppingCart.OfferPriceINR;
                    CatalogShoppingCart.OfferPriceUSD = objShoppingCart.OfferPriceUSD;
                }
                else
                {
                    objShoppingCart = await _DataService.ReadCartItem(memberid, CatalogShoppingCart.Id);

                    // The flag is fixed at false, so experts keep the prices already on the cart
                    // item and services always take their prices from the service details below.
                    bool bAssignOfferPriceFromDB = false;
                    if (IsCaseExpert == true)
                    {
                        if (bAssignOfferPriceFromDB == true)
                        {
                            //Do Nothing For Expert Assign
                        }
                    }
                    else
                    {
                        if (bAssignOfferPriceFromDB == true)
                        {
                            CatalogShoppingCart.OfferPriceINR = objShoppingCart.OfferPriceINR;
                            CatalogShoppingCart.OfferPriceUSD = objShoppingCart.OfferPriceUSD;
                        }
                        else
                        {
                            //Assign Full Prices from Online Services (Not from Cart. This is to check if prices have changed)
                            long itemid = Convert.ToInt64(CatalogShoppingCart.ItemId);
                            // Fetches the service's current full and offer prices by the cart
                            // item's ItemId; the ItemId must be numeric, or Convert.ToInt64
                            // throws.
                            var objItem = await _DataService.GetServiceDetailAsync(itemid);

                            CatalogShoppingCart.PriceINR = objItem.PriceINR;
                            CatalogShoppingCart.PriceUSD = objItem.PriceUSD;
                            CatalogShoppingCart.OfferPriceINR = objItem.OfferPriceINR;
                            CatalogShoppingCart.OfferPriceUSD = objItem.OfferPriceUSD;
                        }


                    }

                }

                // Person details follow the same billed/unbilled split, keyed by OrderItemId or by
                // cart Id.
                ShoppingPersonBasicDetails objShoppingPersonBasicDetails;
                if (IsItemBilled == true)
                    objShoppingPersonBasicDetails = await _DataService.ReadOrderReadingDetails(memberid, CatalogShoppingCart.OrderItemId);
                else
                    objShoppingPersonBasicDetails = await _DataService.ReadCartReadingDetails(memberid, CatalogShoppingCart.Id);
                CatalogShoppingPersonDetails = objShoppingPersonBasicDetails;
            }
            catch (Exception ex)
            {
                // Failures are swallowed without an alert; the finally block still clears the
                // loading state.
                var msg = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                ReadExpertNCartOrderItemNReadindDetailsCommand.ChangeCanExecute();
                // The cart and expert were changed field by field rather than through their
                // setters, so change notifications are raised here to refresh the bindings.
                OnPropertyChanged(nameof(CatalogShoppingCart));
                OnPropertyChanged(nameof(CatalogExpert));
                IsLoadingDataOnLoad = false;
            }
        }

        #endregion

        #region Edit Reading Details

        Command editReadingDetailsCommand;
        public Command EditReadingDetailsCommand =>
            editReadingDetailsCommand ?? (editReadingDetailsCommand = new Command<object>(ExecuteEditReadingDetailsCommand));

        /// <summary>
        /// Opens the message form to edit the reading details of the current cart item.
        /// </summary>
        private async void ExecuteEditReadingDetailsCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            EditReadingDetailsCommand.ChangeCanExecute();
            try
            {
                // RedirectToMessageFormPage is async void, so this call returns at its first
                // await; IsBusy is reset in finally before the push finishes, and exceptions
                // raised after that point do not reach this catch.
                RedirectToMessageFormPage();
            }
            catch (Exception ex)
            {
                var msg = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                EditReadingDetailsCommand.ChangeCanExecute();
            }
        }

        private async void RedirectToMessageFormPage()
        {

            // The form receives the cart item and the loaded person details; the other three
            // arguments are null.
            var msgformpageviewmodel = new MessageFormComboViewModel(null, CatalogShoppingCart,
                CatalogShoppingPersonDetails, null, null);
           
            // Passes this view model's Navigation on to the form.
            msgformpageviewmodel.Navigation = Navigation;

            var page = new MessageFormComboPage();
            page.BindingContext = msgformpageviewmodel;
            
            // When MainPage is not a CRMNavigationPage, it is cast to MasterDetailPage and its
            // Detail is used.
            var nav = Application.Current.MainPage as CRMNavigationPage;
            // Unlike the other handlers, this one does not go through RootPage.
            if (nav != null)
                await nav.Navigation.PushAsync(page);
            else
                await ((MasterDetailPage)App.Current.MainPage).Detail.Navigation.PushAsync(page);
        }

        #endregion
    }
}
