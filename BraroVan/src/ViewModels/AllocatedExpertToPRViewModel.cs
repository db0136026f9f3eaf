/*
 * Drives a screen that shows an expert or service item from the shopping cart or from a placed
 * order, along with the reading details attached to it. From this screen the user can start a chat
 * or phone session, send a message, or go on to payment. The constructor sorts the item as billed
 * or unbilled by its billing reference, and as expert or service. It then runs the read command,
 * which fetches the expert profile, the cart or order item and the person details through the data
 * service. For an unbilled expert, AssignValuesFromCatalogExpertOnLoad then derives online state,
 * INR and USD prices, tab visibility and the default tab, in that order. The session, email and
 * ordering commands read these derived values and push further pages, and several of them share
 * the base IsBusy flag to refuse re-entry.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroVan.Models;
using BraroVan.Views;
using BraroVan.Helpers;
using BraroVan.ViewModels.Base;
using BraroVan.Pages;
using BraroVan.Pages.Services;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.classes;

namespace BraroVan.ViewModels
{
    public class AllocatedExpertToPRViewModel : BaseViewModel
    {
        /// <summary>
        /// Passes null for both base constructor arguments. The data service is created before the
        /// IsInitialized check, so it exists even when that check returns early. A null cart leaves
        /// every case flag false and starts no read, so IsLoadingDataOnLoad stays true.
        /// </summary>
        public AllocatedExpertToPRViewModel(obShoppingCart _obShoppingCart)
            : base(null, null)
        {
            _DataService = new DataService();

            if (IsInitialized)
                return;

            IsInitialized = true;

            CatalogShoppingCart = _obShoppingCart;
            if (CatalogShoppingCart != null)
            {
                // An item counts as billed when it carries a non-empty billing reference. A null
                // or empty reference means it is still an unbilled cart entry.
                if (CatalogShoppingCart.BillingRefId != null && CatalogShoppingCart.BillingRefId != "")
                {
                    IsItemBilled = true;
                    IsExpertCommModesToBeShown = false;
                }
                else
                {
                    IsItemBilled = false;
                }
                // Placeholder expert. Only the unbilled-expert path of the read command replaces
                // it with a loaded profile, so billed items keep this empty object.
                CatalogExpert = new Expert();
                // Four branches cover billed or unbilled crossed with expert or service. An item
                // of any other type matches none of them, so nothing is read and the loading flag
                // stays set. Only the unbilled expert branch turns the communication modes on.
                // Because the read handler is async void, each Execute call returns to the
                // constructor at its first await.
                if (IsItemBilled == false && CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Expert)
                {
                    IsCaseExpert = true;
                    IsExpertCommModesToBeShown = true;
                    ReadExpertNCartOrderItemNReadindDetailsCommand.Execute(null);
                }
                else if (IsItemBilled == false && CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Service)
                {
                    IsExpertCommModesToBeShown = false;
                    IsCaseService = true;
                    ReadExpertNCartOrderItemNReadindDetailsCommand.Execute(null);
                }
                else if (IsItemBilled == true && CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Expert)
                {
                    IsCaseExpert = true;
                    ReadExpertNCartOrderItemNReadindDetailsCommand.Execute(null);
                }
                else if (IsItemBilled == true && CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Service)
                {
                    IsCaseService = true;
                    ReadExpertNCartOrderItemNReadindDetailsCommand.Execute(null);
                }
            }
        }

        #region Properties

        /// <summary>
        /// Backing field for Name. It is not tied to Title.
        /// </summary>
        private string pageTitle;
        public string Name
        {
            get { return pageTitle; }
            set { pageTitle = value; OnPropertyChanged("Name"); }
        }
        /// <summary>
        /// Hides the base Title and falls back to "Expert" while no title is set, for example
        /// before a profile has been loaded.
        /// </summary>
        public new string Title
        {
            set { base.Title = value; }
            get { return base.Title ?? "Expert"; }
        }

        /// <summary>
        /// Created in the constructor and used for every data service call in this class.
        /// </summary>
        private readonly IDataService _DataService;
        private bool isSignalRClientConnected;
        /// <summary>
        /// Hides the base member. It is set from the SignalR connection state just before a session
        /// request is sent, and a false value aborts that request.
        /// </summary>
        public new bool IsSignalRClientConnected
        {
            get { return isSignalRClientConnected; }
            set { isSignalRClientConnected = value; OnPropertyChanged("IsSignalRClientConnected"); }
        }

        private Expert catalogExpert;
        public Expert CatalogExpert
        {
            get { return catalogExpert; }
            set { catalogExpert = value; OnPropertyChanged("CatalogExpert"); }
        }

        private obShoppingCart catalogShoppingCart;
        public obShoppingCart CatalogShoppingCart
        {
            get { return catalogShoppingCart; }
            set { catalogShoppingCart = value; OnPropertyChanged("CatalogShoppingCart"); }
        }

        private SessionCommMode chatSessionCommMode;
        public SessionCommMode ChatSessionCommMode
        {
            get { return chatSessionCommMode; }
            set { chatSessionCommMode = value; OnPropertyChanged("ChatSessionCommMode"); }
        }

        /// <summary>
        /// These five charge type properties receive fixed values in
        /// AssignValuesFromCatalogExpertOnLoad and expose each rate choice as a bindable value.
        /// </summary>
        private SessionChargeType sessionChargeTypePerMin;
        public SessionChargeType SessionChargeTypePerMin
        {
            get { return sessionChargeTypePerMin; }
            set { sessionChargeTypePerMin = value; OnPropertyChanged("SessionChargeTypePerMin"); }
        }

        private SessionChargeType sessionChargeTypePerSession;
        public SessionChargeType SessionChargeTypePerSession
        {
            get { return sessionChargeTypePerSession; }
            set { sessionChargeTypePerSession = value; OnPropertyChanged("SessionChargeTypePerSession"); }
        }

        private SessionChargeType sessionChargeTypeQ1;
        public SessionChargeType SessionChargeTypeQ1
        {
            get { return sessionChargeTypeQ1; }
            set { sessionChargeTypeQ1 = value; OnPropertyChanged("SessionChargeTypeQ1"); }
        }

        private SessionChargeType sessionChargeTypeQ3;
        public SessionChargeType SessionChargeTypeQ3
        {
            get { return sessionChargeTypeQ3; }
            set { sessionChargeTypeQ3 = value; OnPropertyChanged("SessionChargeTypeQ3"); }
        }

        private SessionChargeType sessionChargeTypeQ5;
        public SessionChargeType SessionChargeTypeQ5
        {
            get { return sessionChargeTypeQ5; }
            set { sessionChargeTypeQ5 = value; OnPropertyChanged("SessionChargeTypeQ5"); }
        }

        /// <summary>
        /// The three rate flags are only ever switched on, each when the matching expert rate is
        /// positive. The question flag tests the three-question rate CCP3Q.
        /// </summary>
        private bool isByMinuteRateProvided;
        public bool IsByMinuteRateProvided
        {
            get { return isByMinuteRateProvided; }
            set { isByMinuteRateProvided = value; OnPropertyChanged("IsByMinuteRateProvided"); }
        }

        private bool isBySessionRateProvided;
        public bool IsBySessionRateProvided
        {
            get { return isBySessionRateProvided; }
            set { isBySessionRateProvided = value; OnPropertyChanged("IsBySessionRateProvided"); }
        }

        private bool isByQuestionRateProvided;
        public bool IsByQuestionRateProvided
        {
            get { return isByQuestionRateProvided; }
            set { isByQuestionRateProvided = value; OnPropertyChanged("IsByQuestionRateProvided"); }
        }

        /// <summary>
        /// The display currency defaults to USD. The icon below is recomputed from it after the
        /// profile loads: "$" for USD, "Rs" for INR, and unchanged for any other value.
        /// </summary>
        private string selectedDisplayCurrency = "USD";
        public string SelectedDisplayCurrency
        {
            get { return selectedDisplayCurrency; }
            set { selectedDisplayCurrency = value; OnPropertyChanged("SelectedDisplayCurrency"); }
        }

        private string selectedDisplayCurrencyIcon = "USD";
        public string SelectedDisplayCurrencyIcon
        {
            get { return selectedDisplayCurrencyIcon; }
            set { selectedDisplayCurrencyIcon = value; OnPropertyChanged("SelectedDisplayCurrencyIcon"); }
        }

        /// <summary>
        /// Set only to true, by HandleTabsVisibilityOnLoad. HandleTabsSelectedOnLoad reads these
        /// afterwards to pick the first selected tab.
        /// </summary>
        private bool isTabChatVisible;
        public bool IsTabChatVisible
        {
            get
            {
                return isTabChatVisible;
            }
            set
            {
                isTabChatVisible = value;
                OnPropertyChanged("IsTabChatVisible");
            }
        }

        private bool isTabPhoneVisible;
        public bool IsTabPhoneVisible
        {
            get
            {
                return isTabPhoneVisible;
            }
            set
            {
                isTabPhoneVisible = value;
                OnPropertyChanged("IsTabPhoneVisible");
            }
        }

        private bool isTabEmailVisible;
        public bool IsTabEmailVisible
        {
            get
            {
                return isTabEmailVisible;
            }
            set
            {
                isTabEmailVisible = value;
                OnPropertyChanged("IsTabEmailVisible");
            }
        }

        /// <summary>
        /// At load at most one of these three is set, in the priority order email, chat, phone. The
        /// phone flag also forces per-minute charging in ExecuteStartChatCallCommand.
        /// </summary>
        private bool isTabChatSelected;
        public bool IsTabChatSelected
        {
            get { return isTabChatSelected; }
            set { isTabChatSelected = value; OnPropertyChanged("IsTabChatSelected"); }
        }

        private bool isTabPhoneSelected;
        public bool IsTabPhoneSelected
        {
            get { return isTabPhoneSelected; }
            set { isTabPhoneSelected = value; OnPropertyChanged("IsTabPhoneSelected"); }
        }

        private bool isTabEmailSelected;
        public bool IsTabEmailSelected
        {
            get { return isTabEmailSelected; }
            set { isTabEmailSelected = value; OnPropertyChanged("IsTabEmailSelected"); }
        }

        /// <summary>
        /// Per-minute versus per-session choice for chat, with per-minute selected on load. If both
        /// were true, per-session would win in ExecuteStartChatCallCommand because it is checked
        /// later.
        /// </summary>
        private bool isChatCCPMSelected;
        public bool IsChatCCPMSelected
        {
            get { return isChatCCPMSelected; }
            set { isChatCCPMSelected = value; OnPropertyChanged("IsChatCCPMSelected"); }
        }

        private bool isChatCCPCSelected;
        public bool IsChatCCPCSelected
        {
            get { return isChatCCPCSelected; }
            set { isChatCCPCSelected = value; OnPropertyChanged("IsChatCCPCSelected"); }
        }

        private bool isTabCCPMVisible;
        public bool IsTabCCPMVisible
        {
            get { return isTabCCPMVisible; }
            set { isTabCCPMVisible = value; OnPropertyChanged("IsTabCCPMVisible"); }
        }

        private bool isTabCCPCVisible;
        public bool IsTabCCPCVisible
        {
            get { return isTabCCPCVisible; }
            set { isTabCCPCVisible = value; OnPropertyChanged("IsTabCCPCVisible"); }
        }

        private bool isTabCCPEVisible;
        public bool IsTabCCPEVisible
        {
            get { return isTabCCPEVisible; }
            set { isTabCCPEVisible = value; OnPropertyChanged("IsTabCCPEVisible"); }
        }

        private bool isTabSessionSelected;
        public bool IsTabSessionSelected
        {
            get { return isTabSessionSelected; }
            set { isTabSessionSelected = value; OnPropertyChanged("IsTabSessionSelected"); }
        }

        private bool isTabMinuteSelected;
        public bool IsTabMinuteSelected
        {
            get { return isTabMinuteSelected; }
            set { isTabMinuteSelected = value; OnPropertyChanged("IsTabMinuteSelected"); }
        }

        /// <summary>
        /// These flags come from IsExpertOnline and the expert's availability. Unlike the expert's
        /// own ShowChatButton and ShowPhoneButton, they ignore ShowExpertsForCommMode.
        /// </summary>
        private bool showChatButton;
        public bool ShowChatButton
        {
            get { return showChatButton; }
            set { showChatButton = value; OnPropertyChanged("ShowChatButton"); }
        }

        private bool showPhoneButton;
        public bool ShowPhoneButton
        {
            get { return showPhoneButton; }
            set { showPhoneButton = value; OnPropertyChanged("ShowPhoneButton"); }
        }

        /// <summary>
        /// Null means the expert's buttons follow online status for all channels. A value limits
        /// the expert's buttons and tab flags to that one channel in
        /// AssignServiceChargesInINRAndUSD.
        /// </summary>
        private SessionCommMode? showExpertsForCommMode;
        public SessionCommMode? ShowExpertsForCommMode
        {
            get { return showExpertsForCommMode; }
            set { showExpertsForCommMode = value; OnPropertyChanged("ShowExpertsForCommMode"); }
        }

        /// <summary>
        /// When set, a session request is linked to this posted request instead of to the cart
        /// item. ProceedForReadingPaymentCommand requires it, since it reads its Id and Message.
        /// </summary>
        private obPostRequest catalogPostedRequest;
        public obPostRequest CatalogPostedRequest
        {
            get { return catalogPostedRequest; }
            set { catalogPostedRequest = value; OnPropertyChanged("CatalogPostedRequest"); }
        }

        /// <summary>
        /// Source of the person details that ProceedForReadingPaymentCommand copies into the cart.
        /// </summary>
        private obReadingDetails catalogReadingDetails;
        public obReadingDetails CatalogReadingDetails
        {
            get { return catalogReadingDetails; }
            set { catalogReadingDetails = value; OnPropertyChanged("CatalogReadingDetails"); }
        }

        /// <summary>
        /// Person details loaded by the read command from the cart or order, and handed to the
        /// message form page for editing.
        /// </summary>
        private ShoppingPersonBasicDetails catalogShoppingPersonDetails;
        public ShoppingPersonBasicDetails CatalogShoppingPersonDetails
        {
            get { return catalogShoppingPersonDetails; }
            set { catalogShoppingPersonDetails = value; OnPropertyChanged("CatalogShoppingPersonDetails"); }
        }

        /// <summary>
        /// Set once by the constructor from the item's type. At most one of IsCaseExpert and
        /// IsCaseService is true.
        /// </summary>
        private bool isCaseExpert;
        public bool IsCaseExpert
        {
            get { return isCaseExpert; }
            set { isCaseExpert = value; OnPropertyChanged("IsCaseExpert"); }
        }

        private bool isCaseService;
        public bool IsCaseService
        {
            get { return isCaseService; }
            set { isCaseService = value; OnPropertyChanged("IsCaseService"); }
        }

        private bool isScreenNameSupplierVisible;
        public bool IsScreenNameSupplierVisible
        {
            get { return isScreenNameSupplierVisible; }
            set { isScreenNameSupplierVisible = value; OnPropertyChanged("IsScreenNameSupplierVisible"); }
        }

        /// <summary>
        /// Starts true and is cleared in the read command's finally block, whether or not the reads
        /// succeeded.
        /// </summary>
        private bool isLoadingDataOnLoad=true;
        public bool IsLoadingDataOnLoad
        {
            get { return isLoadingDataOnLoad; }
            set { isLoadingDataOnLoad = value; OnPropertyChanged("IsLoadingDataOnLoad"); }
        }

        /// <summary>
        /// Chooses between order-based reads, keyed by OrderItemId, and cart-based reads, keyed by
        /// the cart Id, in the read command.
        /// </summary>
        private bool isItemBilled;
        public bool IsItemBilled
        {
            get { return isItemBilled; }
            set { isItemBilled = value; OnPropertyChanged("IsItemBilled"); }
        }

        /// <summary>
        /// True only for an unbilled expert item.
        /// </summary>
        private bool isExpertCommModesToBeShown;
        public bool IsExpertCommModesToBeShown
        {
            get { return isExpertCommModesToBeShown; }
            set { isExpertCommModesToBeShown = value; OnPropertyChanged("IsExpertCommModesToBeShown"); }
        }

        public EventAggregator eventAggregator;
        /// <summary>
        /// Starts false and is only ever set true, once the messenger timestamp check passes.
        /// </summary>
        bool IsExpertOnline;

        #endregion
           
        #region Methods

        /// <summary>
        /// Derives display state from a freshly loaded CatalogExpert. Pricing runs first, then the
        /// online check. Tab visibility and the chat and phone buttons depend on IsExpertOnline,
        /// and tab selection depends on those buttons, so these calls must stay in this order.
        /// </summary>
        private void AssignValuesFromCatalogExpertOnLoad()
        {
            Title = catalogExpert.ScreenName;

            AssignServiceChargesInINRAndUSD();

            // Minutes between the expert's messenger status time and the server's CurrentDate. The
            // expert is online only when the messenger flag is set and this gap is strictly
            // between 0 and 75. For example, CurrentDate 10:30 with status time 10:00 gives 30 and
            // counts as online, while a gap of 80, or a status time after CurrentDate, does not.
            // An unparsable date throws into the read command's catch.
            double onlineStatusMessengerOn = (Convert.ToDateTime(CatalogExpert.CurrentDate) - Convert.ToDateTime(CatalogExpert.OnlineStatusMessengerOn)).TotalMinutes;
            if (CatalogExpert.OnlineStatusMessenger && onlineStatusMessengerOn > 0.0 && onlineStatusMessengerOn < 75.0)
            {
                IsExpertOnline = true;
            }

            HandleTabsVisibilityOnLoad();

            // Buttons use the same online test as the tabs. The phone button also needs phone
            // status Available but, unlike the phone tab, not a positive per-minute rate.
            if (IsExpertOnline && CatalogExpert.IsAvailableForChat)
            {
                ShowChatButton = true;
            }
            if (IsExpertOnline && CatalogExpert.IsAvailableForPhone && CatalogExpert.PhoneServiceStatus == PhoneServiceStatus.Available)
            {
                ShowPhoneButton = true;
            }
            HandleTabsSelectedOnLoad();

            ChatSessionCommMode = SessionCommMode.Chat;
            SessionChargeTypePerMin = SessionChargeType.ByMinute;
            SessionChargeTypePerSession = SessionChargeType.BySession;
            SessionChargeTypeQ1 = SessionChargeType.ByQuestion;
            SessionChargeTypeQ3 = SessionChargeType.ByQuestion3;
            SessionChargeTypeQ5 = SessionChargeType.ByQuestion5;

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

            if (SelectedDisplayCurrency == "INR")
            {
                SelectedDisplayCurrencyIcon = "Rs";
            }
            else if (SelectedDisplayCurrency == "USD")
            {
                SelectedDisplayCurrencyIcon = "$";
            }

        }

        /// <summary>
        /// Fills the expert's per-channel button flags, ShowOnline and all INR and USD prices. The
        /// availability result comes from ExpertFunctions.ReturnExpertOnlineStatus, computed from
        /// the expert's messenger, session, availability, pipe and phone status fields.
        /// </summary>
        private void AssignServiceChargesInINRAndUSD()
        {
            ExpertFunctions expertFunctions = new ExpertFunctions();
            ExpertOnlineStatusDisplayLocal expertOnlineStatusDisplayLocal = expertFunctions.ReturnExpertOnlineStatus(
                CatalogExpert.OnlineStatusMessenger, CatalogExpert.OnlineStatusMessengerOn,
                CatalogExpert.InSessionStatus, CatalogExpert.InSessionStatusOn,
                CatalogExpert.IsAvailableForChat, CatalogExpert.IsAvailableForPhone,
                CatalogExpert.IsChatPipeOn, CatalogExpert.IsPhonePipeOn, CatalogExpert.CurrentDate
                , CatalogExpert.PhoneServiceStatus);
            // With no channel filter, chat and phone follow the status result, and email is
            // offered only as a fallback when neither is shown.
            if (ShowExpertsForCommMode == null)
            {
                CatalogExpert.ShowChatButton = expertOnlineStatusDisplayLocal.showChatButton;
                CatalogExpert.ShowPhoneButton = expertOnlineStatusDisplayLocal.showPhoneButton;
                if (CatalogExpert.ShowChatButton == true || CatalogExpert.ShowPhoneButton == true)
                {
                    CatalogExpert.ShowEmailButton = false;
                }
                else
                {
                    CatalogExpert.ShowEmailButton = true;
                }
            }
            else
            {
                // With a filter, only the chosen channel can be shown. When that channel is
                // unavailable, the message button is shown instead. The expert's tab flags mark
                // the minute tab for chat and phone, or the email tab for email.
                if (ShowExpertsForCommMode == SessionCommMode.Chat)
                {
                    CatalogExpert.ShowChatButton = expertOnlineStatusDisplayLocal.showChatButton;
                    CatalogExpert.ShowPhoneButton = false;
                    CatalogExpert.ShowEmailButton = false;
                    if (CatalogExpert.ShowChatButton == true)
                    {
                        CatalogExpert.ShowMessageButton = false;
                    }
                    else
                    {
                        CatalogExpert.ShowMessageButton = true;
                    }
                    CatalogExpert.IsTabMinuteSelected = true;
                    CatalogExpert.IsTabSessionSelected = false;
                    CatalogExpert.IsTabEmailSelected = false;
                }
                else if (ShowExpertsForCommMode == SessionCommMode.Phone)
                {
                    CatalogExpert.ShowChatButton = false;
                    CatalogExpert.ShowPhoneButton = expertOnlineStatusDisplayLocal.showPhoneButton;
                    CatalogExpert.ShowEmailButton = false;
                    if (CatalogExpert.ShowPhoneButton == true)
                    {
                        CatalogExpert.ShowMessageButton = false;
                    }
                    else
                    {
                        CatalogExpert.ShowMessageButton = true;
                    }
                    CatalogExpert.IsTabMinuteSelected = true;
                    CatalogExpert.IsTabSessionSelected = false;
                    CatalogExpert.IsTabEmailSelected = false;
                }
                else if (ShowExpertsForCommMode == SessionCommMode.Email)
                {
                    CatalogExpert.ShowChatButton = false;
                    CatalogExpert.ShowPhoneButton = false;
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

            // ShowOnline is only switched on here, never off.
            if (CatalogExpert.ShowChatButton == true || CatalogExpert.ShowPhoneButton == true)
            {
                CatalogExpert.ShowOnline = true;
            }

            CatalogExpert.ExpertSessionPaidType = SessionPaidType.Paid;

            // Each INR display price is computed from the raw rate using the expert's exchange
            // rate, DollarLoad and primary currency, as implemented in ExpertFunctions.
            CatalogExpert.CCPMINR = expertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCPM, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCPCINR = expertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCPC, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCPQINR = expertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCPQ, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCP3QINR = expertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCP3Q, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCP5QINR = expertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCP5Q, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);

            CatalogExpert.CCPEINR = expertFunctions.ReturnExpertDisplayPriceINR(CatalogExpert.CCPE, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);

            // USD prices are derived from the INR prices just computed, always passed as currency
            // "INR". These lines must therefore run after the INR block, and any change to the INR
            // conversion also changes every USD price.
            CatalogExpert.CCPMUSD = expertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPMINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCPCUSD = expertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPCINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCPQUSD = expertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPQINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCP3QUSD = expertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCP3QINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCP5QUSD = expertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCP5QINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");

            CatalogExpert.CCPEUSD = expertFunctions.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPEINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
        }

        /// <summary>
        /// Each tab is only ever switched on. Chat needs the expert online and available for chat.
        /// Phone also needs a positive per-minute rate and phone status Available. Email needs a
        /// positive email rate and email enabled, and does not depend on being online.
        /// </summary>
        private void HandleTabsVisibilityOnLoad()
        {
            if (IsExpertOnline && CatalogExpert.IsAvailableForChat)
            {
                IsTabChatVisible = true;
            }
            if (IsExpertOnline && CatalogExpert.CCPM > 0 && CatalogExpert.IsAvailableForPhone && CatalogExpert.PhoneServiceStatus == PhoneServiceStatus.Available)
            {
                IsTabPhoneVisible = true;
            }
            if (CatalogExpert.CCPE > 0 && CatalogExpert.IsCCPEOn)
            {
                IsTabEmailVisible = true;
            }
        }

        /// <summary>
        /// Per-minute chat charging is the default. The first qualifying tab in the order email,
        /// chat, phone is selected, and chat and phone also need their button shown. For example,
        /// an online chat expert with email enabled opens on the email tab. If none qualifies, no
        /// tab is selected.
        /// </summary>
        private void HandleTabsSelectedOnLoad()
        {
            IsChatCCPMSelected = true;
            IsChatCCPCSelected = false;
            if (IsTabEmailVisible == true)
            {
                IsTabEmailSelected = true;
            }
            else if (ShowChatButton == true && IsTabChatVisible == true)
            {
                IsTabChatSelected = true;
            }
            else if (ShowPhoneButton == true && IsTabPhoneVisible == true)
            {
                IsTabPhoneSelected = true;
            }
        }
        #endregion

        #region Commands

        public Command InitiateCallCommand
        {
            get { return initiateCallCommand ?? (initiateCallCommand = new Command<object>(ExecuteCall)); }
        }
        Command initiateCallCommand;
        /// <summary>
        /// The phone and chat commands share ExecuteStartChatCallCommand and differ only in the
        /// communication mode they pass.
        /// </summary>
        private async void ExecuteCall(object parameter)
        {
            ExecuteStartChatCallCommand(parameter, SessionCommMode.Phone);
        }

        public Command InitiateChatCommand
        {
            get { return initiateChatCommand ?? (initiateChatCommand = new Command<object>(ExecuteInitiateChatCommand)); }
        }
        Command initiateChatCommand;
        private async void ExecuteInitiateChatCommand(object parameters)
        {
            ExecuteStartChatCallCommand(parameters, SessionCommMode.Chat);
        }

        /// <summary>
        /// Builds a session request to the expert and opens the session provider page. It returns
        /// without action when the expert is the signed-in member or SignalR is not connected. Any
        /// exception is shown as an alert.
        /// </summary>
        private async void ExecuteStartChatCallCommand(object parameters, SessionCommMode sesscommmode)
        {
            try
            {
                if (CatalogExpert.UserId == App.member.Id)
                {
                    return;
                }

                // Later checks override earlier ones: per-minute chat gives ByMinute, per-session
                // chat gives BySession, and the phone tab forces ByMinute again. For example,
                // IsChatCCPCSelected together with IsTabPhoneSelected yields ByMinute. With no
                // flag set the type stays None.
                SessionChargeType sessionChargeType = SessionChargeType.None;
                if (IsChatCCPMSelected == true)
                {
                    sessionChargeType = SessionChargeType.ByMinute;
                }
                if (IsChatCCPCSelected == true)
                {
                    sessionChargeType = SessionChargeType.BySession;
                }
                if (IsTabPhoneSelected == true)
                {
                    sessionChargeType = SessionChargeType.ByMinute;
                }

                SessionRequestObject objSessionRequest = new SessionRequestObject();
                // The fee is the expert's raw rate for the chosen charge type. None matches no
                // branch and leaves SessionFees unassigned.
                if (sessionChargeType == SessionChargeType.ByMinute)
                {
                    objSessionRequest.SessionFees = CatalogExpert.CCPM;

                }
                else if (sessionChargeType == SessionChargeType.BySession)
                {
                    objSessionRequest.SessionFees = CatalogExpert.CCPC;
                }
                else if (sessionChargeType == SessionChargeType.ByQuestion)
                {
                    objSessionRequest.SessionFees = CatalogExpert.CCPQ;
                }
                else if (sessionChargeType == SessionChargeType.ByQuestion3)
                {
                    objSessionRequest.SessionFees = CatalogExpert.CCP3Q;
                }
                else if (sessionChargeType == SessionChargeType.ByQuestion5)
                {
                    objSessionRequest.SessionFees = CatalogExpert.CCP5Q;
                }

                objSessionRequest.InitiatorUserId = App.member.Id;
                objSessionRequest.ContactUserId = CatalogExpert.UserId;
                objSessionRequest.InitiatorScreenName = App.member.ScreenName;
                objSessionRequest.ContactScreenName = CatalogExpert.ScreenName;
                objSessionRequest.SessionChargeType = sessionChargeType;
                objSessionRequest.SessionCommMode = sesscommmode;
                objSessionRequest.SessionPaidType = CatalogExpert.ExpertSessionPaidType;
                objSessionRequest.ExchangeRateUSDToINRSingle = CatalogExpert.ExchangeRateUSDToINRSingle;
                objSessionRequest.ContactPrimaryCurrency = CatalogExpert.PrimaryCurrency;
                // The int cast drops any fractional part of CCT.
                objSessionRequest.PreDefinedPaidDuration = (int)CatalogExpert.CCT;
                objSessionRequest.InviteRequestStatus = SessionInviteRequestStatus.Pending;
                objSessionRequest.ExpertImageUrlSmall = CatalogExpert.ThumbnailImageUrl;
                objSessionRequest.ContactImageUrl = CatalogExpert.ThumbnailImageUrl;

                ExpertFunctions expertFunctions = new ExpertFunctions();
                // The expert's stored USD prices are derived from INR, but the session's USD fee
                // is computed directly from the raw fee with the expert's primary currency.
                objSessionRequest.SessionFeesINR = expertFunctions.ReturnExpertDisplayPriceINR(objSessionRequest.SessionFees, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
                objSessionRequest.SessionFeesUSD = expertFunctions.ReturnExpertDisplayPriceUSD(objSessionRequest.SessionFees, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);

                // The request is tagged with item id "1" of type Product. Its reference prefers
                // the posted request over the cart item, and stays unset when neither exists.
                objSessionRequest.ItemId = "1";
                objSessionRequest.ItemIdType = ShoppingCartItemIdType.Product;
                if (CatalogPostedRequest != null)
                {
                    objSessionRequest.RefId = CatalogPostedRequest.PostRequestId;
                    objSessionRequest.RefIdType = ShoppingCartRefIdType.PostRequest;
                }
                else if (CatalogShoppingCart != null)
                {
                    objSessionRequest.RefId = CatalogShoppingCart.RefId;
                    objSessionRequest.RefIdType = CatalogShoppingCart.RefIdType;
                }

                // Stores the expert's DollarLoad and exchange rate on the shared App.appObject,
                // replacing whatever values it held.
                App.appObject.DollarLoad = CatalogExpert.DollarLoad;
                App.appObject.ExchangeRateUSDToINRSingle = CatalogExpert.ExchangeRateUSDToINRSingle;

                #region New To check SignalR connection before proceeding

                try
                {
                    // Any exception while reading the connection state counts as disconnected. A
                    // disconnected client ends the method without sending a request or showing a
                    // message.
                    if (SignalRCore.Current.IsConnected == false)
                    {
                        IsSignalRClientConnected = false;
                    }
                    else
                    {
                        IsSignalRClientConnected = true;
                    }
                }
                catch (Exception ex)
                {
                    IsSignalRClientConnected = false;
                }
                if (IsSignalRClientConnected == false)
                {
                    return;
                }
                #endregion

                // The stack is MainPage itself when it is a CRMNavigationPage, otherwise the
                // Detail of MainPage cast to RootPage. Any other page type makes the cast throw
                // into the catch below.
                CRMNavigationPage navPage = Application.Current.MainPage as CRMNavigationPage;
                if (navPage == null)
                {
                    navPage = (CRMNavigationPage)((RootPage)Application.Current.MainPage).Detail;
                }

                // The new view model receives this view model's Navigation both as a constructor
                // argument and as its Navigation property.
                await navPage.Navigation.PushAsync(new SessionProviderPage
                {
                    BindingContext = new SessionProviderViewModel(Navigation, objSessionRequest) { Navigation = Navigation }
                });
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
        }

        public Command RedirectToServicesCommand
        {
            get { return redirectToServicesCommand ?? (redirectToServicesCommand = new Command<object>(ExecuteRedirectToServicesCommand)); }
        }
        Command redirectToServicesCommand;
        /// <summary>
        /// Busy guard: IsBusy blocks re-entry, ChangeCanExecute lets bound controls re-query the
        /// command, and the finally block releases the flag even on failure. The body builds a
        /// MainViewIconVisibility with the back button shown and the menus hidden.
        /// </summary>
        private async void ExecuteRedirectToServicesCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            RedirectToServicesCommand.ChangeCanExecute();
            try
            {
                var mainviewIconVisibility = new MainViewIconVisibility();
                mainviewIconVisibility.IsBackButtonVisible = true;
                mainviewIconVisibility.IsMenuIconVisible = false;
                mainviewIconVisibility.IsOnPageMenuBarVisible = false;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                RedirectToServicesCommand.ChangeCanExecute();
            }
        }

        public Command TopMenuItemClickCommand
        {
            get { return topMenuItemClickCommand ?? (topMenuItemClickCommand = new Command<object>(ExecuteTopMenuItemClickCommand)); }
        }
        Command topMenuItemClickCommand;
        /// <summary>
        /// Only the parameter "Readings" navigates. Convert.ToString turns a null parameter into an
        /// empty string, so null and any other value do nothing. The services list receives the
        /// current CatalogExpert.
        /// </summary>
        private async void ExecuteTopMenuItemClickCommand(object parameters)
        {
            if (Convert.ToString(parameters) == "Readings")
            {
                CRMNavigationPage navPage = Application.Current.MainPage as CRMNavigationPage;
                if (navPage == null)
                {
                    navPage = (CRMNavigationPage)((RootPage)Application.Current.MainPage).Detail;
                }
                INavigation Navigation = navPage.Navigation;
                await Navigation.PushAsync(new ServicesListPage()
                {
                    BindingContext = new ServicesListViewModel(Navigation, CatalogExpert)
                });
            }
        }

        public Command InitiateSendEmailCommand
        {
            get { return initiateSendEmailCommand ?? (initiateSendEmailCommand = new Command<object>(ExecuteInitiateSendEmailCommand)); }
        }
        Command initiateSendEmailCommand;
        /// <summary>
        /// Ignores a request to message oneself, then opens the message thread page for this expert
        /// without animation, resolving the stack as in ExecuteStartChatCallCommand.
        /// </summary>
        private async void ExecuteInitiateSendEmailCommand(object parameters)
        {
            if (CatalogExpert.UserId == App.member.Id)
            {
                return;
            }

            try
            {
                CRMNavigationPage navPage = Application.Current.MainPage as CRMNavigationPage;
                if (navPage == null)
                {
                    navPage = (CRMNavigationPage)((RootPage)Application.Current.MainPage).Detail;
                }
                INavigation Navigation = navPage.Navigation;

                await Navigation.PushAsync(new ThreadMessagesPage()
                {
                    BindingContext = new ThreadMessagesViewModel(null, catalogExpert,null,null,null)
                }, false);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        public Command ProceedForReadingPaymentCommand
        {
            get { return proceedForReadingPaymentCommand ?? (proceedForReadingPaymentCommand = new Command<object>(ExecuteProceedForReadingPaymentCommand)); }
        }
        Command proceedForReadingPaymentCommand;
        /// <summary>
        /// Adds an email reading for this expert to the cart, attaches the person details and opens
        /// the transaction page. Each step continues only when the server returns a positive id;
        /// otherwise the method ends without navigating or a message. Exceptions are shown as an
        /// alert.
        /// </summary>
        private async void ExecuteProceedForReadingPaymentCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            ProceedForReadingPaymentCommand.ChangeCanExecute();
            try
            {
                // List and offer prices are both the expert's email rate, so the item carries no
                // discount. Its reference is the posted request.
                var item = new Item();
                item.Id = CatalogExpert.Id;
                item.Name = "Email Reading";
                item.PriceINR = CatalogExpert.CCPEINR;
                item.PriceUSD = CatalogExpert.CCPEUSD;
                item.OfferPriceINR = CatalogExpert.CCPEINR;
                item.OfferPriceUSD = CatalogExpert.CCPEUSD;
                item.ItemIdType = ShoppingCartItemIdType.Expert;
                item.ImageUrlSupplier = CatalogExpert.ImageUrl;
                item.Weight = 0;
                item.ScreenNameSupplier = CatalogExpert.ScreenName;
                item.InfoTypeId = 1;
                item.RefId = CatalogPostedRequest.Id;
                item.RefIdType = ShoppingCartRefIdType.PostRequest;

                obShoppingCart objShoppingCart = new obShoppingCart();
                clsShoppingCart _clsShoppingCart = new clsShoppingCart();
                objShoppingCart = _clsShoppingCart.ReturnShoppingCartObjectForAddingItem(App.member.Id,
                  item.PriceINR, item.OfferPriceINR, item.PriceUSD, item.OfferPriceUSD,
                  item.Id, item.ItemIdType, 0, (short)1, item.RefId, item.RefIdType);
                objShoppingCart.ItemName = item.Name;
                objShoppingCart.ScreenNameSupplier = item.ScreenNameSupplier;
                // The supplier image is used when a supplier screen name is present; otherwise the
                // item image is used when it is not null.
                if (item.ScreenNameSupplier != null)
                {
                    objShoppingCart.ImageUrl = item.ImageUrlSupplier;
                }
                else if (item.ImageUrl != null)
                {
                    objShoppingCart.ImageUrl = item.ImageUrl;
                }

                obShoppingCart retobj = new obShoppingCart();
                retobj = await _DataService.AddCartItem(objShoppingCart);
                // Convert.ToInt64 means a non-numeric id throws into the catch rather than
                // counting as a zero id.
                if (Convert.ToInt64(retobj.Id) > 0)
                {
                    objShoppingCart.Id = retobj.Id;
                    ShoppingPersonBasicDetails spbd = new ShoppingPersonBasicDetails();
                    // CatalogReadingDetails must not be null, because its fields are read
                    // directly.
                    spbd = await GetShoppingPersonBasicDetailsFromReadingDetails(CatalogReadingDetails);
                    spbd.Message = CatalogPostedRequest.Message;
                    spbd.ShoppingCartId = retobj.Id;
                    ShoppingPersonBasicDetails finalsb = new ShoppingPersonBasicDetails();
                    finalsb = spbd;
                    finalsb = await _DataService.AddCartFirstPersonDetails(spbd);
                    // The saved details count as stored only when the returned Id is non-empty and
                    // parses to a positive long. For example, "42" proceeds, while "0" or "abc"
                    // stop here.
                    if (finalsb.Id != "")
                    {
                        long retval = 0;
                        if (Int64.TryParse(finalsb.Id, out retval) && retval > 0)
                        {
                            await RedirectToTransDetailsPage(objShoppingCart);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
                ProceedForReadingPaymentCommand.ChangeCanExecute();
            }
        }

        public Command OrderEmailReadingCCPECommand
        {
            get { return orderEmailReadingCCPECommand ?? (orderEmailReadingCCPECommand = new Command<object>(ExecuteOrderEmailReadingCCPECommand)); }
        }
        Command orderEmailReadingCCPECommand;
        /// <summary>
        /// Prices the existing cart item at the expert's email rate with quantity 1, so each total
        /// equals the offer price; for example, an INR rate of 500 gives TotalPriceINR 500. These
        /// rates are computed in AssignServiceChargesInINRAndUSD, which runs only for an unbilled
        /// expert item.
        /// </summary>
        private async void ExecuteOrderEmailReadingCCPECommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            OrderEmailReadingCCPECommand.ChangeCanExecute();
            try
            {
                CatalogShoppingCart.PriceINR = CatalogExpert.CCPEINR;
                CatalogShoppingCart.PriceUSD = CatalogExpert.CCPEUSD;
                CatalogShoppingCart.OfferPriceINR = CatalogExpert.CCPEINR;
                CatalogShoppingCart.OfferPriceUSD = CatalogExpert.CCPEUSD;
                CatalogShoppingCart.Quantity = Convert.ToInt16(1);
                CatalogShoppingCart.TotalPriceINR = CatalogShoppingCart.OfferPriceINR * Convert.ToDecimal(CatalogShoppingCart.Quantity);
                CatalogShoppingCart.TotalPriceUSD = CatalogShoppingCart.OfferPriceUSD * Convert.ToDecimal(CatalogShoppingCart.Quantity);

                await RedirectToTransDetailsPage(CatalogShoppingCart);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
                OrderEmailReadingCCPECommand.ChangeCanExecute();
            }
        }

        public Command OrderServiceCommand
        {
            get { return orderServiceCommand ?? (orderServiceCommand = new Command<object>(ExecuteOrderServiceCommand)); }
        }
        Command orderServiceCommand;
        /// <summary>
        /// Opens the transaction page with the cart item as loaded, including any service prices
        /// the read command copied into it.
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
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                OrderServiceCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Copies eight identity and birth fields into a new details object. It completes
        /// synchronously despite its async signature, and a null argument throws.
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
        /// Resolves the stack as in ExecuteStartChatCallCommand and pushes the transaction page
        /// without animation.
        /// </summary>
        private async Task RedirectToTransDetailsPage(obShoppingCart _shoppingCartItem)
        {
            CRMNavigationPage navPage = Application.Current.MainPage as CRMNavigationPage;
            if (navPage == null)
            {
                navPage = (CRMNavigationPage)((RootPage)Application.Current.MainPage).Detail;
            }
            INavigation Navigation = navPage.Navigation;

            await Navigation.PushAsync(new TransDetailsPage()
            {
                BindingContext = new TransDetailsViewModel(Navigation, null, _shoppingCartItem, null, false)
            }, false);
        }

        public Command ReadExpertNCartOrderItemNReadindDetailsCommand
        {
            get { return readExpertNCartOrderItemNReadindDetailsCommand ?? (readExpertNCartOrderItemNReadindDetailsCommand = new Command<object>(ExecuteReadExpertNCartOrderItemNReadindDetailsCommand)); }
        }
        Command readExpertNCartOrderItemNReadindDetailsCommand;
        /// <summary>
        /// Loads everything the screen shows for the item. The expert profile is read only for an
        /// unbilled expert; billed items keep the placeholder Expert. Next come the order or cart
        /// item and then the reading details, each keyed by OrderItemId when billed and by the cart
        /// Id otherwise. Any exception skips the remaining reads.
        /// </summary>
        private async void ExecuteReadExpertNCartOrderItemNReadindDetailsCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            ReadExpertNCartOrderItemNReadindDetailsCommand.ChangeCanExecute();
            try
            {
                //Read Expert if Case is Expert
                if (IsCaseExpert && IsItemBilled == false)
                {
                    Expert obj = new Expert();
                    obj.Id = CatalogShoppingCart.ItemId; 
                    CatalogExpert = await _DataService.ReadExpertProfile(obj);

                    AssignValuesFromCatalogExpertOnLoad();
                }

                //Read OrderItem or CartItem
                var objMemberId = App.member.Id;
                obShoppingCart result;
                if (IsItemBilled == true)
                {
                    // For billed items only the offer prices are copied from the order, leaving
                    // the cart's list prices as they were.
                    result = await _DataService.ReadOrderItem(objMemberId, CatalogShoppingCart.OrderItemId);

                    CatalogShoppingCart.OfferPriceINR = result.OfferPriceINR;
                    CatalogShoppingCart.OfferPriceUSD = result.OfferPriceUSD;
                }
                else
                {
                    result = await _DataService.ReadCartItem(objMemberId, CatalogShoppingCart.Id);

                    // Unbilled services take all four prices from the current service record,
                    // whose id is parsed from the cart's ItemId. A non-numeric ItemId throws.
                    if (!IsCaseExpert)  //For Services
                    {
                        var objServID = Convert.ToInt64(CatalogShoppingCart.ItemId);
                        Item service = await _DataService.GetServiceDetailAsync(objServID);

                        CatalogShoppingCart.PriceINR = service.PriceINR;
                        CatalogShoppingCart.PriceUSD = service.PriceUSD;
                        CatalogShoppingCart.OfferPriceINR = service.OfferPriceINR;
                        CatalogShoppingCart.OfferPriceUSD = service.OfferPriceUSD;
                    }
                }

                //Read ReadingDetails for Cart/Orders
                ShoppingPersonBasicDetails resultPersonBasicDetails;
                if(IsItemBilled == true)
                {
                    resultPersonBasicDetails = await _DataService.ReadOrderReadingDetails(objMemberId, CatalogShoppingCart.OrderItemId);
                }
                else
                {
                    resultPersonBasicDetails = await _DataService.ReadCartReadingDetails(objMemberId, CatalogShoppingCart.Id);
                }
                CatalogShoppingPersonDetails = resultPersonBasicDetails;

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                ReadExpertNCartOrderItemNReadindDetailsCommand.ChangeCanExecute();
                // The cart's prices were changed through its members, which does not pass through
                // this class's setter, so the change is announced explicitly. The loading flag is
                // cleared even after a failure.
                OnPropertyChanged("CatalogShoppingCart");
                IsLoadingDataOnLoad = false;
            }
        }

        public Command EditReadingDetailsCommand
        {
            get { return editReadingDetailsCommand ?? (editReadingDetailsCommand = new Command<object>(ExecuteEditReadingDetailsCommand)); }
        }
        Command editReadingDetailsCommand;
        /// <summary>
        /// RedirectToMessageFormPage is async void, so IsBusy is released once the push has started
        /// rather than when it completes.
        /// </summary>
        private async void ExecuteEditReadingDetailsCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            EditReadingDetailsCommand.ChangeCanExecute();
            try
            {
                RedirectToMessageFormPage();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                EditReadingDetailsCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Navigates through MainPage when it is a NavigationPage, otherwise through the Detail of
        /// MainPage cast as a MasterDetailPage.
        /// </summary>
        private async void RedirectToMessageFormPage()
        {
            // Unlike the other navigation code in this class, this method resolves the stack
            // through NavigationPage and MasterDetailPage rather than CRMNavigationPage and
            // RootPage.
            var shoppingPerDetails = CatalogShoppingPersonDetails;
            var shoppingCartWBasicDetails = CatalogShoppingCart;

            NavigationPage plainNavPage = Application.Current.MainPage as NavigationPage;
            INavigation detailNavigation = plainNavPage != null
                ? plainNavPage.Navigation
                : ((MasterDetailPage)(Application.Current.MainPage)).Detail.Navigation;

            // The form view model gets the cart and person details for editing. Its Navigation
            // property is set from this view model's own Navigation, not from the stack resolved
            // above.
            await detailNavigation.PushAsync(new MessageFormComboPage()
            {
                BindingContext = new MessageFormComboViewModel(null, shoppingCartWBasicDetails, shoppingPerDetails, null, null)
                { Navigation = Navigation }
            });
        }

        #endregion

    }
}
