/*
 * Backs a page that shows one shopping cart or order item, for either an expert or a service,
 * along with its personal reading details, and moves the user on to payment or to editing those
 * details. The constructor takes the cart item, decides from BillingRefId whether it is already
 * billed, sets the expert or service flags, and then starts the load command. The load command
 * reads the expert profile when needed, works out prices, and fetches the person details. It then
 * clears IsLoadingDataOnLoad and sets IsPageLoadedFully. Every command except the top-menu one
 * shares the IsBusy guard, so any of them is ignored while another, including the initial load, is
 * running. The payment paths all end by pushing TransDetailsPage with a cart object, and the edit
 * path pushes MessageFormComboPage.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;

using Xamarin.Forms;
using Newtonsoft.Json;

using BraroVan;
using BraroVan.Services;
using BraroVan.Models;
using BraroVan.ViewModels;
using BraroVan.Views;
using BraroVan.Pages;
using BraroVan.Pages.Experts;
using BraroVan.Pages.Services;
using BraroVan.Helpers;
using BraroVan.ViewModels.Base;

using System.Timers;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// Each bindable property below pairs a backing field with a setter that raises
    /// OnPropertyChanged using a string literal of its own name, so renaming a property means
    /// updating that string as well, or bindings stop refreshing.
    /// </summary>
    public class CartOrderItemNViewModel : BaseViewModel
    {
        /// <summary>
        /// Name reads and writes pageTitle, which is separate from Title; within this class
        /// pageTitle is touched only by this property.
        /// </summary>
        public string Name
        {
            get { return pageTitle; }
            set
            {
                pageTitle = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The new modifier hides base.Title rather than overriding it, so the "Expert" fallback
        /// for a null base value applies only when Title is read through this type.
        /// </summary>
        public new string Title
        {
            get { return base.Title ?? "Expert"; }
            set
            {
                base.Title = value;
            }
        }

        #region local variable
        private string pageTitle;
        /// <summary>
        /// The constructor assigns this before the IsInitialized check, so it is set even when
        /// construction returns early. Every server read and write in this class goes through it.
        /// </summary>
        private readonly IDataService _DataService;
        #endregion local variable

        #region properties
        private bool isSignalRClientConnected;
        public bool IsSignalRClientConnected
        {
            get { return isSignalRClientConnected; }
            set
            {
                isSignalRClientConnected = value;
                OnPropertyChanged("IsSignalRClientConnected");
            }
        }

        private Expert catalogExpert;
        public Expert CatalogExpert
        {
            get { return catalogExpert; }
            set
            {
                catalogExpert = value;
                OnPropertyChanged("CatalogExpert");
            }
        }

        private obShoppingCart catalogShoppingCart;
        public obShoppingCart CatalogShoppingCart
        {
            get { return catalogShoppingCart; }
            set
            {
                catalogShoppingCart = value;
                OnPropertyChanged("CatalogShoppingCart");
            }
        }

        private SessionCommMode chatSessionCommMode;
        public SessionCommMode ChatSessionCommMode
        {
            get { return chatSessionCommMode; }
            set
            {
                chatSessionCommMode = value;
                OnPropertyChanged("ChatSessionCommMode");
            }
        }

        /// <summary>
        /// This and the four following SessionChargeType properties get constant enum members in
        /// AssignValuesFromCatalogExpertOnLoad, once the expert profile has been read.
        /// </summary>
        private SessionChargeType sessionChargeTypePerMin;
        public SessionChargeType SessionChargeTypePerMin
        {
            get { return sessionChargeTypePerMin; }
            set
            {
                sessionChargeTypePerMin = value;
                OnPropertyChanged("SessionChargeTypePerMin");
            }
        }

        private SessionChargeType sessionChargeTypePerSession;
        public SessionChargeType SessionChargeTypePerSession
        {
            get { return sessionChargeTypePerSession; }
            set
            {
                sessionChargeTypePerSession = value;
                OnPropertyChanged("SessionChargeTypePerSession");
            }
        }

        private SessionChargeType sessionChargeTypeQ1;
        public SessionChargeType SessionChargeTypeQ1
        {
            get { return sessionChargeTypeQ1; }
            set
            {
                sessionChargeTypeQ1 = value;
                OnPropertyChanged("SessionChargeTypeQ1");
            }
        }

        private SessionChargeType sessionChargeTypeQ3;
        public SessionChargeType SessionChargeTypeQ3
        {
            get { return sessionChargeTypeQ3; }
            set
            {
                sessionChargeTypeQ3 = value;
                OnPropertyChanged("SessionChargeTypeQ3");
            }
        }

        private SessionChargeType sessionChargeTypeQ5;
        public SessionChargeType SessionChargeTypeQ5
        {
            get { return sessionChargeTypeQ5; }
            set
            {
                sessionChargeTypeQ5 = value;
                OnPropertyChanged("SessionChargeTypeQ5");
            }
        }

        /// <summary>
        /// Set to true when CatalogExpert.CCPM is above zero. This class never sets it back to
        /// false, and the same holds for the session and question flags below.
        /// </summary>
        private bool isByMinuteRateProvided;
        public bool IsByMinuteRateProvided
        {
            get { return isByMinuteRateProvided; }
            set
            {
                isByMinuteRateProvided = value;
                OnPropertyChanged("IsByMinuteRateProvided");
            }
        }

        private bool isBySessionRateProvided;
        public bool IsBySessionRateProvided
        {
            get { return isBySessionRateProvided; }
            set
            {
                isBySessionRateProvided = value;
                OnPropertyChanged("IsBySessionRateProvided");
            }
        }

        private bool isByQuestionRateProvided;
        public bool IsByQuestionRateProvided
        {
            get { return isByQuestionRateProvided; }
            set
            {
                isByQuestionRateProvided = value;
                OnPropertyChanged("IsByQuestionRateProvided");
            }
        }

        /// <summary>
        /// AssignValuesFromCatalogExpertOnLoad maps "INR" to the icon "Rs" and "USD" to "$". Any
        /// other value leaves SelectedDisplayCurrencyIcon unchanged, and it holds "USD" until that
        /// mapping runs.
        /// </summary>
        private string selectedDisplayCurrency = "USD";
        public string SelectedDisplayCurrency
        {
            get { return selectedDisplayCurrency; }
            set
            {
                selectedDisplayCurrency = value;
                OnPropertyChanged("SelectedDisplayCurrency");
            }
        }

        private string selectedDisplayCurrencyIcon = "USD";
        public string SelectedDisplayCurrencyIcon
        {
            get { return selectedDisplayCurrencyIcon; }
            set
            {
                selectedDisplayCurrencyIcon = value;
                OnPropertyChanged("SelectedDisplayCurrencyIcon");
            }
        }

        private bool isTabChatVisible;
        public bool IsTabChatVisible
        {
            get { return isTabChatVisible; }
            set
            {
                isTabChatVisible = value;
                OnPropertyChanged("IsTabChatVisible");
            }
        }

        private bool isTabPhoneVisible;
        public bool IsTabPhoneVisible
        {
            get { return isTabPhoneVisible; }
            set
            {
                isTabPhoneVisible = value;
                OnPropertyChanged("IsTabPhoneVisible");
            }
        }

        private bool isTabEmailVisible;
        public bool IsTabEmailVisible
        {
            get { return isTabEmailVisible; }
            set
            {
                isTabEmailVisible = value;
                OnPropertyChanged("IsTabEmailVisible");
            }
        }

        /// <summary>
        /// These view-model tab flags are separate from the IsTabMinuteSelected,
        /// IsTabSessionSelected and IsTabEmailSelected flags that AssignServiceChargesInINRAndUSD
        /// sets on CatalogExpert itself.
        /// </summary>
        private bool isTabChatSelected;
        public bool IsTabChatSelected
        {
            get { return isTabChatSelected; }
            set
            {
                isTabChatSelected = value;
                OnPropertyChanged("IsTabChatSelected");
            }
        }

        private bool isTabPhoneSelected;
        public bool IsTabPhoneSelected
        {
            get { return isTabPhoneSelected; }
            set
            {
                isTabPhoneSelected = value;
                OnPropertyChanged("IsTabPhoneSelected");
            }
        }

        private bool isTabEmailSelected;
        public bool IsTabEmailSelected
        {
            get { return isTabEmailSelected; }
            set
            {
                isTabEmailSelected = value;
                OnPropertyChanged("IsTabEmailSelected");
            }
        }

        private bool isChatCCPMSelected;
        public bool IsChatCCPMSelected
        {
            get { return isChatCCPMSelected; }
            set
            {
                isChatCCPMSelected = value;
                OnPropertyChanged("IsChatCCPMSelected");
            }
        }

        private bool isChatCCPCSelected;
        public bool IsChatCCPCSelected
        {
            get { return isChatCCPCSelected; }
            set
            {
                isChatCCPCSelected = value;
                OnPropertyChanged("IsChatCCPCSelected");
            }
        }

        private bool isTabCCPMVisible;
        public bool IsTabCCPMVisible
        {
            get { return isTabCCPMVisible; }
            set
            {
                isTabCCPMVisible = value;
                OnPropertyChanged("IsTabCCPMVisible");
            }
        }

        private bool isTabCCPCVisible;
        public bool IsTabCCPCVisible
        {
            get { return isTabCCPCVisible; }
            set
            {
                isTabCCPCVisible = value;
                OnPropertyChanged("IsTabCCPCVisible");
            }
        }

        private bool isTabCCPEVisible;
        public bool IsTabCCPEVisible
        {
            get { return isTabCCPEVisible; }
            set
            {
                isTabCCPEVisible = value;
                OnPropertyChanged("IsTabCCPEVisible");
            }
        }

        private bool isTabSessionSelected;
        public bool IsTabSessionSelected
        {
            get { return isTabSessionSelected; }
            set
            {
                isTabSessionSelected = value;
                OnPropertyChanged("IsTabSessionSelected");
            }
        }

        private bool isTabMinuteSelected;
        public bool IsTabMinuteSelected
        {
            get { return isTabMinuteSelected; }
            set
            {
                isTabMinuteSelected = value;
                OnPropertyChanged("IsTabMinuteSelected");
            }
        }

        /// <summary>
        /// Separate from CatalogExpert.ShowChatButton and CatalogExpert.ShowPhoneButton, which are
        /// the values AssignServiceChargesInINRAndUSD actually computes.
        /// </summary>
        private bool showChatButton;
        public bool ShowChatButton
        {
            get { return showChatButton; }
            set
            {
                showChatButton = value;
                OnPropertyChanged("ShowChatButton");
            }
        }

        private bool showPhoneButton;
        public bool ShowPhoneButton
        {
            get { return showPhoneButton; }
            set
            {
                showPhoneButton = value;
                OnPropertyChanged("ShowPhoneButton");
            }
        }

        /// <summary>
        /// Selects the visibility branch in AssignServiceChargesInINRAndUSD. At its default of
        /// null, chat and phone follow the online status, and email shows only when neither of them
        /// does.
        /// </summary>
        private SessionCommMode? showExpertsForCommMode;
        public SessionCommMode? ShowExpertsForCommMode
        {
            get { return showExpertsForCommMode; }
            set
            {
                showExpertsForCommMode = value;
                OnPropertyChanged("ShowExpertsForCommMode");
            }
        }

        /// <summary>
        /// Starts as true and is cleared in the load command's finally block, whether or not the
        /// load succeeded.
        /// </summary>
        private bool isLoadingDataOnLoad = true;
        public bool IsLoadingDataOnLoad
        {
            get { return isLoadingDataOnLoad; }
            set
            {
                isLoadingDataOnLoad = value;
                OnPropertyChanged("IsLoadingDataOnLoad");
            }
        }

        /// <summary>
        /// Supplies the RefId and the Message for the cart item built in
        /// ExecuteProceedForReadingPaymentCommand.
        /// </summary>
        private obPostRequest catalogPostedRequest;
        public obPostRequest CatalogPostedRequest
        {
            get { return catalogPostedRequest; }
            set
            {
                catalogPostedRequest = value;
                OnPropertyChanged("CatalogPostedRequest");
            }
        }

        /// <summary>
        /// The source of the birth and name fields that
        /// GetShoppingPersonBasicDetailsFromReadingDetails copies during the payment command.
        /// </summary>
        private obReadingDetails catalogReadingDetails;
        public obReadingDetails CatalogReadingDetails
        {
            get { return catalogReadingDetails; }
            set
            {
                catalogReadingDetails = value;
                OnPropertyChanged("CatalogReadingDetails");
            }
        }

        /// <summary>
        /// Filled by the load command from either the cart reading details or the order reading
        /// details, and handed to MessageFormComboViewModel when editing.
        /// </summary>
        private ShoppingPersonBasicDetails catalogShoppingPersonDetails;
        public ShoppingPersonBasicDetails CatalogShoppingPersonDetails
        {
            get { return catalogShoppingPersonDetails; }
            set
            {
                catalogShoppingPersonDetails = value;
                OnPropertyChanged("CatalogShoppingPersonDetails");
            }
        }

        /// <summary>
        /// Set by the constructor when ItemIdType is Expert. The load reads an expert profile only
        /// when this is true and the item is unbilled.
        /// </summary>
        private bool isCaseExpert;
        public bool IsCaseExpert
        {
            get { return isCaseExpert; }
            set
            {
                isCaseExpert = value;
                OnPropertyChanged("IsCaseExpert");
            }
        }

        /// <summary>
        /// Set by the constructor when ItemIdType is Service. An item type that is neither Expert
        /// nor Service leaves both case flags false, and no load starts.
        /// </summary>
        private bool isCaseService;
        public bool IsCaseService
        {
            get { return isCaseService; }
            set
            {
                isCaseService = value;
                OnPropertyChanged("IsCaseService");
            }
        }

        private bool isScreenNameSupplierVisible;
        public bool IsScreenNameSupplierVisible
        {
            get { return isScreenNameSupplierVisible; }
            set
            {
                isScreenNameSupplierVisible = value;
                OnPropertyChanged("IsScreenNameSupplierVisible");
            }
        }

        /// <summary>
        /// True when BillingRefId is neither null nor empty. It switches the load to the order
        /// endpoints, keyed by OrderItemId, instead of the cart endpoints, keyed by Id.
        /// </summary>
        private bool isItemBilled;
        public bool IsItemBilled
        {
            get { return isItemBilled; }
            set
            {
                isItemBilled = value;
                OnPropertyChanged("IsItemBilled");
            }
        }

        /// <summary>
        /// Ends up true only for unbilled expert items; billed items and services set it to false.
        /// </summary>
        private bool isExpertCommModesToBeShown;
        public bool IsExpertCommModesToBeShown
        {
            get { return isExpertCommModesToBeShown; }
            set
            {
                isExpertCommModesToBeShown = value;
                OnPropertyChanged("IsExpertCommModesToBeShown");
            }
        }

        /// <summary>
        /// Becomes true only when the load command reaches the end of its try block; after a failed
        /// load it stays false.
        /// </summary>
        private bool isPageLoadedFully;
        public bool IsPageLoadedFully
        {
            get { return isPageLoadedFully; }
            set
            {
                isPageLoadedFully = value;
                OnPropertyChanged("IsPageLoadedFully");
            }
        }

        private bool IsExpertOnline = false;
        #endregion properties

        public BraroVan.classes.EventAggregator eventAggregator;

        #region constructor
        /// <summary>
        /// Construction flow example: a BillingRefId of "" with ItemIdType Expert gives
        /// IsItemBilled false, IsCaseExpert true and IsExpertCommModesToBeShown true, and then the
        /// load starts. A null cart only sets Title to "Reading Details" and starts nothing, so
        /// IsLoadingDataOnLoad stays true.
        /// </summary>
        public CartOrderItemNViewModel(obShoppingCart _obShoppingCart) : base(null, null)
        {
            _DataService = new DataService();
            // If IsInitialized is already true at this point, nothing below runs and every
            // property keeps its default value.
            if (IsInitialized)
                return;
            IsInitialized = true;

            CatalogShoppingCart = _obShoppingCart;
            // The null-conditional makes a null cart compare unequal, so it falls through to
            // "Reading Details".
            if (CatalogShoppingCart?.InfoTypeId == (byte)ShoppingCartInformationType.PujaRequest)
            {
                Title = "Puja Details";
            }
            else
            {
                Title = "Reading Details";
            }

            if (CatalogShoppingCart != null)
            {
                // Null and "" both count as unbilled; any other string, including whitespace,
                // counts as billed.
                if (CatalogShoppingCart.BillingRefId == null || CatalogShoppingCart.BillingRefId == "")
                {
                    IsItemBilled = false;
                }
                else
                {
                    IsItemBilled = true;
                    IsExpertCommModesToBeShown = false;
                }

                // A placeholder object. Services and billed items keep this empty Expert, because
                // the load replaces it only for unbilled expert items.
                CatalogExpert = new Expert();

                if (IsItemBilled == false)
                {
                    if (CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Expert)
                    {
                        IsCaseExpert = true;
                        IsExpertCommModesToBeShown = true;
                        // Constructors cannot await, so the load is started without waiting. The
                        // handler runs up to its first await, and the constructor returns while
                        // the data is still loading.
                        ReadExpertNCartOrderItemNReadindDetails();
                        return;
                    }
                    else if (CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Service)
                    {
                        IsExpertCommModesToBeShown = false;
                        IsCaseService = true;
                        ReadExpertNCartOrderItemNReadindDetails();
                        return;
                    }
                }
                else if (IsItemBilled == true)
                {
                    if (CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Expert)
                    {
                        // IsExpertCommModesToBeShown was already set to false in the billed branch
                        // above, so only the case flag is set here.
                        IsCaseExpert = true;
                        ReadExpertNCartOrderItemNReadindDetails();
                        return;
                    }
                    else if (CatalogShoppingCart.ItemIdType == ShoppingCartItemIdType.Service)
                    {
                        IsCaseService = true;
                        ReadExpertNCartOrderItemNReadindDetails();
                    }
                }
            }
        }
        #endregion constructor

        #region route patch functions
        /// <summary>
        /// Execute invokes the async void handler. The Task returned here completes as soon as
        /// Execute returns, before the awaited server calls finish. Callers see progress through
        /// IsLoadingDataOnLoad and IsPageLoadedFully instead.
        /// </summary>
        private async Task ReadExpertNCartOrderItemNReadindDetails()
        {
            ReadExpertNCartOrderItemNReadindDetailsCommand.Execute(null);
        }
        #endregion route patch functions

        #region functions
        /// <summary>
        /// Runs right after CatalogExpert has been replaced by the fetched profile. It fills button
        /// visibility and converted prices first, then the charge-type constants, the rate flags
        /// and the currency icon.
        /// </summary>
        private void AssignValuesFromCatalogExpertOnLoad()
        {
            AssignServiceChargesInINRAndUSD();
            double minDiff = (Convert.ToDateTime(CatalogExpert.CurrentDate) - Convert.ToDateTime(CatalogExpert.OnlineStatusMessengerOn)).TotalMinutes;

            //! session Charge types
            ChatSessionCommMode = SessionCommMode.Chat;

            SessionChargeTypePerMin = SessionChargeType.PerMinute;
            SessionChargeTypePerSession = SessionChargeType.PerSession;
            SessionChargeTypeQ1 = SessionChargeType.PerQuestion1;
            SessionChargeTypeQ3 = SessionChargeType.PerQuestion3;
            SessionChargeTypeQ5 = SessionChargeType.PerQuestion5;

            // A rate of zero or below leaves its flag untouched. The question flag is driven only
            // by CCP3Q, not by CCPQ or CCP5Q.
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

            // For example, SelectedDisplayCurrency "INR" gives the icon "Rs", while the default
            // "USD" gives "$".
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
        /// Builds an online-status summary from the expert's status fields through ExpertFunctions.
        /// It uses that summary to set button and tab visibility on CatalogExpert according to
        /// ShowExpertsForCommMode, and then writes the display prices. All results are stored on
        /// CatalogExpert, not on this view model.
        /// </summary>
        private void AssignServiceChargesInINRAndUSD()
        {
            ExpertFunctions objEfunc = new ExpertFunctions();
            ExpertOnlineStatusDisplayLocal objEosLocal = objEfunc.ReturnExpertOnlineStatus(CatalogExpert.OnlineStatusMessenger,
                CatalogExpert.OnlineStatusMessengerOn, CatalogExpert.InSessionStatus, CatalogExpert.InSessionStatusOn,
                CatalogExpert.IsAvailableForChat, CatalogExpert.IsAvailableForPhone, CatalogExpert.IsChatPipeOn,
                CatalogExpert.IsPhonePipeOn, CatalogExpert.CurrentDate, CatalogExpert.PhoneServiceStatus);

            // In this branch the email button is the fallback. For example, chat shown and phone
            // hidden gives email hidden, and both hidden gives email shown. ShowMessageButton is
            // not touched here.
            if (ShowExpertsForCommMode == null)
            {
                CatalogExpert.ShowChatButton = objEosLocal.showChatButton;
                CatalogExpert.ShowPhoneButton = objEosLocal.showPhoneButton;

                if (CatalogExpert.ShowChatButton == true || CatalogExpert.ShowPhoneButton == true)
                {
                    CatalogExpert.ShowEmailButton = false;
                }
                else
                {
                    CatalogExpert.ShowEmailButton = true;
                }
            }
            else if (ShowExpertsForCommMode == SessionCommMode.Chat)
            {
                // In the chat-only mode, phone and email are hidden, the message button is shown
                // exactly when chat is unavailable, and the minute tab is selected.
                CatalogExpert.ShowChatButton = objEosLocal.showChatButton;
                CatalogExpert.ShowPhoneButton = false;
                CatalogExpert.ShowEmailButton = false;

                if (CatalogExpert.ShowChatButton)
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
                // Mirrors the chat mode: the message button is shown exactly when the phone button
                // is hidden.
                CatalogExpert.ShowChatButton = false;
                CatalogExpert.ShowPhoneButton = objEosLocal.showPhoneButton;
                CatalogExpert.ShowEmailButton = false;

                if (CatalogExpert.ShowPhoneButton)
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
                // Email visibility depends on IsCCPEOn rather than on the online-status summary,
                // and the message button is its inverse.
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

            // ShowOnline is only ever set to true here, so when both buttons are hidden it keeps
            // whatever value it already had.
            if (CatalogExpert.ShowChatButton || CatalogExpert.ShowPhoneButton)
            {
                CatalogExpert.ShowOnline = true;
            }

            // ExpertSessionPaidType is set to Free on every call, whatever the rates are.
            CatalogExpert.ExpertSessionPaidType = SessionPaidType.Free;
            // Each INR price is derived from the raw rate, the USD-to-INR rate, DollarLoad and the
            // expert's PrimaryCurrency. These lines must run before the USD lines, which read
            // their results.
            CatalogExpert.CCPMINR = objEfunc.ReturnExpertDisplayPriceINR(CatalogExpert.CCPM, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCPCINR = objEfunc.ReturnExpertDisplayPriceINR(CatalogExpert.CCPC, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCPQINR = objEfunc.ReturnExpertDisplayPriceINR(CatalogExpert.CCPQ, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCP3QINR = objEfunc.ReturnExpertDisplayPriceINR(CatalogExpert.CCP3Q, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCP5QINR = objEfunc.ReturnExpertDisplayPriceINR(CatalogExpert.CCP5Q, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);
            CatalogExpert.CCPEINR = objEfunc.ReturnExpertDisplayPriceINR(CatalogExpert.CCPE, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, CatalogExpert.PrimaryCurrency);

            // The USD figures are converted from the INR figures just computed, with "INR" passed
            // as the source currency, not from the raw rates.
            CatalogExpert.CCPMUSD = objEfunc.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPMINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCPCUSD = objEfunc.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPCINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCPQUSD = objEfunc.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPQINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCP3QUSD = objEfunc.ReturnExpertDisplayPriceUSD(CatalogExpert.CCP3QINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCP5QUSD = objEfunc.ReturnExpertDisplayPriceUSD(CatalogExpert.CCP5QINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
            CatalogExpert.CCPEUSD = objEfunc.ReturnExpertDisplayPriceUSD(CatalogExpert.CCPEINR, CatalogExpert.ExchangeRateUSDToINRSingle, CatalogExpert.DollarLoad, "INR");
        }
        #endregion functions

        #region commands & tasks
        Command redirectToServicesCommand;
        public Command RedirectToServicesCommand
        {
            get { return redirectToServicesCommand ?? (redirectToServicesCommand = new Command(ExecuteRedirectToServicesCommand)); }
        }
        async void ExecuteRedirectToServicesCommand(object parameter)
        {
            // This is the busy pattern shared by the guarded commands. They return while IsBusy is
            // set, set it, and clear it in finally. The Commands have no canExecute delegate, so
            // ChangeCanExecute does not disable the button; the IsBusy check is what drops repeat
            // taps.
            if (IsBusy) return;
            IsBusy = true;
            RedirectToServicesCommand.ChangeCanExecute();

            try
            {
                MainViewIconVisibility objValueAssgn = new MainViewIconVisibility();
                objValueAssgn.IsBackButtonVisible = true;
                objValueAssgn.IsMenuIconVisible = false;
                objValueAssgn.IsOnPageMenuBarVisible = false;
            }
            catch (Exception ex)
            {
                string msg = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                RedirectToServicesCommand.ChangeCanExecute();
            }
        }

        #region top ordering menu click
        Command topMenuItemClickCommand;
        public Command TopMenuItemClickCommand
        {
            get { return topMenuItemClickCommand ?? (topMenuItemClickCommand = new Xamarin.Forms.Command(ExecuteTopMenuItemClickCommand)); }
        }
        /// <summary>
        /// Acts only when the parameter converts to "Readings" and has no IsBusy guard, so it can
        /// run during the load. It pushes ServicesListPage with the current CatalogExpert, which
        /// may still be the placeholder.
        /// </summary>
        async void ExecuteTopMenuItemClickCommand(object parameters)
        {
            if (Convert.ToString(parameters) == "Readings")
            {
                // Uses MainPage when it is a CRMNavigationPage, and otherwise the Detail of
                // MainPage cast to RootPage.
                CRMNavigationPage crmNavigationPage = Application.Current.MainPage as CRMNavigationPage;
                if (crmNavigationPage == null)
                {
                    crmNavigationPage = (((Application.Current.MainPage as RootPage).Detail) as CRMNavigationPage);
                }
                INavigation currentMasterPageNavigation = crmNavigationPage.Navigation;

                await currentMasterPageNavigation.PushAsync(new ServicesListPage() { BindingContext = new ServicesListViewModel(currentMasterPageNavigation, CatalogExpert) });
            }
        }
        #endregion top ordering menu click

        /// <summary>
        /// The backing field proceedForReadingPaymentCommand is declared at the bottom of the class
        /// and is created here on first read.
        /// </summary>
        public Command ProceedForReadingPaymentCommand
        {
            get { return proceedForReadingPaymentCommand ?? (proceedForReadingPaymentCommand = new Xamarin.Forms.Command(ExecuteProceedForReadingPaymentCommand)); }
        }
        /// <summary>
        /// Creates a new cart entry for an email reading, attaches the person details to it, and
        /// navigates to payment only after both server writes return positive ids. If the cart id
        /// is not positive, or the details id does not parse to a positive number, the method ends
        /// quietly. Only thrown exceptions produce the error alert.
        /// </summary>
        async void ExecuteProceedForReadingPaymentCommand(object parameter)
        {
            if (IsBusy) return;
            IsBusy = true;
            ProceedForReadingPaymentCommand.ChangeCanExecute();

            // The item uses the CCPE prices for both list and offer price, the name "Email
            // Reading", InfoTypeId Email, Weight 0, and CatalogPostedRequest.Id as a
            // PoolPostRequest reference.
            try
            {
                //! add the item to shoppingCart table and call transDetails page
                #region add the post request to shoppingCart table
                Item _shoppingCartItem = new Item() {
                                    PriceINR = CatalogExpert.CCPEINR,
                                    PriceUSD = CatalogExpert.CCPEUSD,
                                    OfferPriceINR = CatalogExpert.CCPEINR,
                                    OfferPriceUSD = CatalogExpert.CCPEUSD,
                                    Id = CatalogExpert.Id,
                                    ItemIdType = ShoppingCartItemIdType.Expert,
                                    ImageUrlSupplier = CatalogExpert.ImageUrl,
                                    Weight = 0,
                                    Name = "Email Reading",
                                    ScreenNameSupplier = CatalogExpert.ScreenName,
                                    InfoTypeId = (byte)ShoppingCartInformationType.Email,
                                    RefId = CatalogPostedRequest.Id,
                                    RefIdType = ShoppingCartRefIdType.PoolPostRequest
                };

                obShoppingCart objShoppingCart = new obShoppingCart();
                clsShoppingCart objClsShoppingCart = new clsShoppingCart();
                // clsShoppingCart converts the item's fields, along with App.member.Id, into the
                // obShoppingCart shape that AddCartItem accepts.
                objShoppingCart = objClsShoppingCart.ReturnShoppingCartObjectForAddingItem(App.member.Id, _shoppingCartItem.PriceINR, _shoppingCartItem.OfferPriceINR,
                                                                                    _shoppingCartItem.PriceUSD, _shoppingCartItem.OfferPriceUSD, _shoppingCartItem.Id,
                                                                                    _shoppingCartItem.ItemIdType, _shoppingCartItem.Weight, 1,
                                                                                    _shoppingCartItem.RefId, _shoppingCartItem.RefIdType);
                objShoppingCart.ItemName = _shoppingCartItem.Name;
                objShoppingCart.ScreenNameSupplier = _shoppingCartItem.ScreenNameSupplier;
                // The supplier image is used whenever ScreenNameSupplier is non-null. The item's
                // own ImageUrl is used only when there is no supplier name and it is non-null.
                if (_shoppingCartItem.ScreenNameSupplier != null)
                {
                    objShoppingCart.ImageUrl = _shoppingCartItem.ImageUrlSupplier;
                }
                else if (_shoppingCartItem.ImageUrl != null)
                {
                    objShoppingCart.ImageUrl = _shoppingCartItem.ImageUrl;
                }

                obShoppingCart retobj = new obShoppingCart();
                retobj = await _DataService.AddCartItem(objShoppingCart);
                // Cart ids are strings. For example, "42" becomes 42 and continues, null becomes 0
                // and skips ahead, and "abc" throws FormatException, which the catch turns into
                // the alert.
                if (Convert.ToInt64(retobj.Id) > 0)
                {
                    objShoppingCart.Id = retobj.Id;

                    #region add reading details to the new shopping cart item
                    ShoppingPersonBasicDetails objReadingDetails = new ShoppingPersonBasicDetails();
                    // Copies the name and birth fields from CatalogReadingDetails, then adds the
                    // posted request's Message and links the details to the new cart row through
                    // ShoppingCartId.
                    objReadingDetails = await GetShoppingPersonBasicDetailsFromReadingDetails(CatalogReadingDetails);
                    objReadingDetails.Message = CatalogPostedRequest.Message;
                    objReadingDetails.ShoppingCartId = retobj.Id;
                    ShoppingPersonBasicDetails retobjReadingDetails = new ShoppingPersonBasicDetails();
                    retobjReadingDetails = objReadingDetails;
                    retobjReadingDetails = await _DataService.AddCartFirstPersonDetails(objReadingDetails);
                    // A null Id passes this test, but TryParse then returns false. For example,
                    // "17" navigates, while "0" or a non-numeric id stops without any alert.
                    if (retobjReadingDetails.Id != "")
                    {
                        long ReadingDetailsId = 0;
                        if (long.TryParse(retobjReadingDetails.Id, out ReadingDetailsId))
                        {
                            if (ReadingDetailsId > 0)
                            {
                                await RedirectToTransDetailsPage(objShoppingCart);
                                return;
                            }
                        }
                    }
                    #endregion add reading details to the new shopping cart item
                }

                #endregion add the post request to shoppingCart table
            }
            catch (Exception ex)
            {
                string msg = ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to proceed to payment. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                ProceedForReadingPaymentCommand.ChangeCanExecute();
            }
        }

        Command orderEmailReadingCCPECommand;
        public Command OrderEmailReadingCCPECommand
        {
            get { return orderEmailReadingCCPECommand ?? (orderEmailReadingCCPECommand = new Xamarin.Forms.Command(ExecuteOrderEmailReadingCCPECommand)); }
        }
        /// <summary>
        /// Reprices the loaded cart item in place with the CCPE prices and a quantity of 1 before
        /// navigating. For example, a CCPEINR of 500 gives an OfferPriceINR and a TotalPriceINR of
        /// 500. The bound CatalogShoppingCart object keeps these changed values.
        /// </summary>
        async void ExecuteOrderEmailReadingCCPECommand(object parameter)
        {
            if (IsBusy) return;
            IsBusy = true;
            OrderEmailReadingCCPECommand.ChangeCanExecute();

            try
            {
                CatalogShoppingCart.PriceINR = CatalogExpert.CCPEINR;
                CatalogShoppingCart.PriceUSD = CatalogExpert.CCPEUSD;
                CatalogShoppingCart.OfferPriceINR = CatalogExpert.CCPEINR;
                CatalogShoppingCart.OfferPriceUSD = CatalogExpert.CCPEUSD;
                CatalogShoppingCart.Quantity = 1;
                CatalogShoppingCart.TotalPriceINR = CatalogShoppingCart.OfferPriceINR * CatalogShoppingCart.Quantity;
                CatalogShoppingCart.TotalPriceUSD = CatalogShoppingCart.OfferPriceUSD * CatalogShoppingCart.Quantity;

                await RedirectToTransDetailsPage(CatalogShoppingCart);
            }
            catch (Exception ex)
            {
                string msg = ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to proceed to payment. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                OrderEmailReadingCCPECommand.ChangeCanExecute();
            }
        }

        private Command orderServiceCommand;
        public Command OrderServiceCommand
        {
            get { return orderServiceCommand ?? (orderServiceCommand = new Xamarin.Forms.Command(ExecuteOrderServiceCommand)); }
        }
        /// <summary>
        /// Sends CatalogShoppingCart to payment unchanged, carrying whatever prices the load wrote.
        /// For unbilled services those are the catalogue prices from GetServiceDetailAsync.
        /// </summary>
        async void ExecuteOrderServiceCommand(object parameter)
        {
            if (IsBusy) return;
            IsBusy = true;
            OrderServiceCommand.ChangeCanExecute();

            try
            {
                await RedirectToTransDetailsPage(CatalogShoppingCart);
            }
            catch (Exception ex)
            {
                string msg = ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to proceed to payment. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                OrderServiceCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Copies eight fields into a new ShoppingPersonBasicDetails, leaving Message,
        /// ShoppingCartId and Id for the caller to set. A null obj throws NullReferenceException,
        /// which the payment command's catch turns into the error alert.
        /// </summary>
        private async Task<ShoppingPersonBasicDetails> GetShoppingPersonBasicDetailsFromReadingDetails(obReadingDetails obj)
        {
            ShoppingPersonBasicDetails retobj = new ShoppingPersonBasicDetails() {
                FirstName = obj.FirstName,
                LastName = obj.LastName,
                Gender = obj.Gender,
                DateOfBirth = obj.DateOfBirth,
                TimeOfBirth = obj.TimeOfBirth,
                PlaceOfBirth = obj.PlaceOfBirth,
                CountryId = obj.CountryId,
                StateOther = obj.StateOther
            };
            return retobj;
        }

        /// <summary>
        /// Opens the payment page without animation, passing false for _IsPoppedRequired.
        /// </summary>
        private async Task RedirectToTransDetailsPage(obShoppingCart _shoppingCartItem)
        {
            // Uses the same navigation lookup as the top-menu command: MainPage itself when it is
            // a CRMNavigationPage, otherwise the Detail of RootPage.
            CRMNavigationPage crmNavigationPage = Application.Current.MainPage as CRMNavigationPage;
            if (crmNavigationPage == null)
            {
                crmNavigationPage = (((Application.Current.MainPage as RootPage).Detail) as CRMNavigationPage);
            }
            INavigation currentMasterPageNavigation = crmNavigationPage.Navigation;
            bool _IsPoppedRequired = false;

            await currentMasterPageNavigation.PushAsync(new TransDetailsPage() {BindingContext = new TransDetailsViewModel(currentMasterPageNavigation,
                                                                                                 null, _shoppingCartItem, null, _IsPoppedRequired) }, false);
        }

        Command readExpertNCartOrderItemNReadindDetailsCommand;
        public Command ReadExpertNCartOrderItemNReadindDetailsCommand
        {
            get { return readExpertNCartOrderItemNReadindDetailsCommand ?? (readExpertNCartOrderItemNReadindDetailsCommand = new Xamarin.Forms.Command(ExecuteReadExpertNCartOrderItemNReadindDetailsCommand)); }
        }
        /// <summary>
        /// The initial load, started from the constructor. It reads the expert profile for unbilled
        /// experts, re-reads the cart or order item, sets the prices on CatalogShoppingCart, and
        /// fetches the person details. Its finally block always clears the loading flag and
        /// refreshes bindings. IsPageLoadedFully turns true only after every step has succeeded.
        /// </summary>
        async void ExecuteReadExpertNCartOrderItemNReadindDetailsCommand(object parameter)
        {
            if (IsBusy) return;

            IsBusy = true;
            bool IsReadingDetailsFetched = false;
            ReadExpertNCartOrderItemNReadindDetailsCommand.ChangeCanExecute();

            try
            {
                #region read experts profile - always
                // Billed expert items skip this read and keep the empty placeholder Expert, so
                // their CCP prices are never computed.
                if (IsCaseExpert == true)
                {
                    if(IsItemBilled == false)
                    {
                        Expert objExpert = new Expert();
                        objExpert.Id = CatalogShoppingCart.ItemId;
                        CatalogExpert = await _DataService.ReadExpertProfile(objExpert);
                        AssignValuesFromCatalogExpertOnLoad();
                    }
                }
                #endregion reading read experts profile - always

                #region read shopping cart item
                    // App.member must already be set when this runs; its Id keys every cart and
                    // order read below.
                    string memberId = App.member.Id;
                    string shoppingCartId = CatalogShoppingCart.Id;

                    obShoppingCart objShopingCart = new obShoppingCart();
                    // For billed items only the offer prices are copied from the order record; the
                    // list prices on CatalogShoppingCart stay as they were passed in.
                    if (IsItemBilled == true)
                    {
                        objShopingCart = await _DataService.ReadOrderItem(memberId, CatalogShoppingCart.OrderItemId);
                        CatalogShoppingCart.OfferPriceINR = objShopingCart.OfferPriceINR;
                        CatalogShoppingCart.OfferPriceUSD = objShopingCart.OfferPriceUSD;
                    }
                    else
                    {
                        objShopingCart = await _DataService.ReadCartItem(memberId, CatalogShoppingCart.Id);

                        bool isCrossOver = true; // to send the regular prices to the editing page for updating puja quantities
                        // With isCrossOver true, expert items take the CCPE prices from the
                        // profile loaded above, so AssignValuesFromCatalogExpertOnLoad must have
                        // run first. Service items take all four prices from
                        // GetServiceDetailAsync.
                        if(IsCaseExpert == true)
                        {
                            if (isCrossOver == true)
                            {
                                CatalogShoppingCart.OfferPriceINR = CatalogExpert.CCPEINR;
                                CatalogShoppingCart.OfferPriceUSD = CatalogExpert.CCPEUSD;
                            }
                        }
                        else
                        {
                            if (isCrossOver == false)
                            {
                                CatalogShoppingCart.OfferPriceINR = objShopingCart.OfferPriceINR;
                                CatalogShoppingCart.OfferPriceUSD = objShopingCart.OfferPriceUSD;
                            }
                            else
                            {
                                // If ItemId does not convert to a long, FormatException jumps to
                                // the catch, leaving IsPageLoadedFully false and the person
                                // details unread.
                                long itemIdValue = Convert.ToInt64(CatalogShoppingCart.ItemId);
                                Item serviceItem = await _DataService.GetServiceDetailAsync(itemIdValue);
                                CatalogShoppingCart.PriceINR = serviceItem.PriceINR;
                                CatalogShoppingCart.PriceUSD = serviceItem.PriceUSD;
                                CatalogShoppingCart.OfferPriceINR = serviceItem.OfferPriceINR;
                                CatalogShoppingCart.OfferPriceUSD = serviceItem.OfferPriceUSD;
                            }
                        }
                    }

                    // The same billed or unbilled split chooses the details endpoint, using
                    // OrderItemId for orders and Id for cart items.
                    ShoppingPersonBasicDetails objReadingDetails = new ShoppingPersonBasicDetails();
                    if (IsItemBilled == true)
                    {
                        objReadingDetails = await _DataService.ReadOrderReadingDetails(memberId, CatalogShoppingCart.OrderItemId);
                    }
                    else
                    {
                        objReadingDetails = await _DataService.ReadCartReadingDetails(memberId, CatalogShoppingCart.Id);
                    }
                    CatalogShoppingPersonDetails = objReadingDetails;

                    IsReadingDetailsFetched = true;   // all reading and message details are fetched now
                #endregion read shopping cart item

                // Returning inside try still runs the finally block, so the flags are updated on
                // success as well.
                return;
            }
            catch (Exception ex)
            {
                // Failures are swallowed without any alert; the page only sees IsLoadingDataOnLoad
                // false together with IsPageLoadedFully false.
                string msg = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                ReadExpertNCartOrderItemNReadindDetailsCommand.ChangeCanExecute();
                // Prices were written onto the existing CatalogShoppingCart and CatalogExpert
                // objects, not through their setters, so these notifications make bindings re-read
                // them.
                OnPropertyChanged("CatalogShoppingCart");
                OnPropertyChanged("CatalogExpert");
                IsLoadingDataOnLoad = false;

                if (IsReadingDetailsFetched == true)
                {
                    IsPageLoadedFully = true;
                }
            }
        }

        #region edit form
        Command editReadingDetailsCommand;
        public Command EditReadingDetailsCommand
        {
            get { return editReadingDetailsCommand ?? (editReadingDetailsCommand = new Xamarin.Forms.Command(ExecuteEditReadingDetailsCommand)); }
        }
        async void ExecuteEditReadingDetailsCommand(object parameter)
        {
            if (IsBusy) return;
            IsBusy = true;
            EditReadingDetailsCommand.ChangeCanExecute();

            try
            {
                // RedirectToMessageFormPage is async void, so this call returns at its first
                // await. IsBusy is cleared before the push completes, and errors raised after that
                // point do not reach this catch.
                RedirectToMessageFormPage();
            }
            catch (Exception ex)
            {
                string msg = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                EditReadingDetailsCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// When MainPage is not a CRMNavigationPage, it is cast to MasterDetailPage and its Detail is
        /// used. The form receives the current cart item and personal details objects.
        /// </summary>
        private async void RedirectToMessageFormPage()
        {
            ShoppingPersonBasicDetails objReadingDetails = CatalogShoppingPersonDetails;
            obShoppingCart objSelectedItem = CatalogShoppingCart;

            var nav = Application.Current.MainPage as CRMNavigationPage;
            // The new view model receives the current cart item and person details objects, and
            // its Navigation is set to this view model's Navigation.
            await (nav != null ? nav.Navigation : ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation).PushAsync(new MessageFormComboPage() { 
                    BindingContext = new MessageFormComboViewModel(null,
                                                                  objSelectedItem, objReadingDetails, null, null)
            { Navigation = this.Navigation } });
        }
        #endregion edit form
        #endregion commands & tasks

        /// <summary>
        /// Declared down here but used only through the lazily initialised
        /// ProceedForReadingPaymentCommand getter above.
        /// </summary>
        private Command proceedForReadingPaymentCommand;
    }
}
