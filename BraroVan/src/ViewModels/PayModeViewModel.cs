/*
 * Drives a payment-mode screen: the member picks a pay mode (card, Paypal, debit card or a
 * netbanking bank), the code creates or updates an order through DataService, and then hands that
 * order to a payment-gateway web page. The constructor records which inputs were supplied (a
 * shopping cart, an order, a retry order, a cart group id, and INR and USD amounts) and fills the
 * pay-mode and bank lists. Each of the two add-funds commands first turns the screen's selection
 * into SelectedPaymentMode and SelectedBankId. It then creates a pending-payment order or updates
 * the existing one, and in its finally block redirects using whatever CatalogOrder holds at that
 * point. The selection must be assigned before any order call, because the order methods copy
 * SelectedPaymentMode into the request.
 */
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// CatalogOrder is both input and output: it starts as the order or retry order from the
    /// caller, is replaced by the service result when a new order is created, and is read by the
    /// redirect after each command finishes.
    /// </summary>
    public class PayModeViewModel : BaseViewModel
    {
        #region Variables
        /// <summary>
        /// Created once in the constructor and used for every order create and update call.
        /// </summary>
        private readonly DataService _DataService;
        /// <summary>
        /// Holds 1 or 2 for the tab-0 choice. AssignFinalPaymentMode maps 1 to mode 11 and 2 to
        /// mode 12; any other value leaves the earlier selection in place.
        /// </summary>
        int isCCRadioButtonSuccess = 0;
        List<obNetBankingBank> netBankingBanks;
        List<obPayMode> payModes;
        /// <summary>
        /// Either the sentinel "-1" (no bank chosen) or a bank's PayModeAndBankId such as "22_50",
        /// which AssignFinalPaymentMode splits at the underscore.
        /// </summary>
        string selectedPayModeAndBankId;
        /// <summary>
        /// The tab index is kept as a string, and only "0", "1" and "2" are mapped to a pay mode by
        /// AssignFinalPaymentMode.
        /// </summary>
        string selectedTabIndex;
        string errorMessage;
        /// <summary>
        /// SelectedPaymentMode and SelectedBankId are the outputs of selection handling;
        /// CreateOrderInDB and UpdateOrderStatusBeforePGForRetryOrder copy SelectedPaymentMode into
        /// the order they send.
        /// </summary>
        string selectedPaymentMode;
        string selectedBankId;
        string netBankingErrorMsg;
        string orderId;
        string orderIdLong;

        Item catalogItem;
        obShoppingCart catalogShoppingCart;
        obOrder catalogOrder;

        bool isExpertToBeDisplayed;
        /// <summary>
        /// Of these amounts, this class copies only the FinalFundsTobeAdded pair into orders; the
        /// others are only exposed as bindable properties.
        /// </summary>
        decimal addingFundsINR;
        decimal addingFundsUSD;
        decimal clientBalanceINR;
        decimal clientBalanceUSD;
        decimal finalFundsTobeAddedINR;
        decimal finalFundsTobeAddedUSD;


        /// <summary>
        /// These flags record which constructor arguments were supplied. IsInputParamRetryOrder
        /// decides whether the tabbed command takes the update path and whether the gateway order
        /// id gets a time suffix.
        /// </summary>
        bool IsInputParamShoppingCart = false;
        bool IsInputParamOrder = false;
        bool IsInputParamRetryOrder = false;
        string memberId;
        string finalAmount;
        string refId;
        bool isPayModePart2Displayed;
        string shoppingCartGroupId;


        #region Old Work
        bool IsInputParamCartItems = false;
        bool IsInputParamShoppingCartGroupId = false;
        #endregion

        EventAggregator eventAggregator;

        #endregion

        #region Constructors
        /// <summary>
        /// All inputs are optional. When both _RetryOrder and _Order are given, the retry order
        /// becomes CatalogOrder, yet both flags are set. A null or empty group id leaves
        /// IsInputParamShoppingCartGroupId false. App.member must be set before construction, since
        /// the pay-mode ordering and memberId read it.
        /// </summary>
        public PayModeViewModel(INavigation navigation, obShoppingCart _CatalogShoppingCart = null, obOrder _Order = null, obOrder _RetryOrder = null, decimal _FundsToBeProcessedINR = 0, decimal _FundsToBeProcessedUSD = 0, string _ShoppingCartGroupId="") : base(navigation)
        {
            Navigation = navigation;
            Title = "Payment Mode";
            IsIconBackVisible = true;

            if (_CatalogShoppingCart != null)
                IsInputParamShoppingCart = true;
            if (_Order != null)
                IsInputParamOrder = true;
            if (_RetryOrder != null)
                IsInputParamRetryOrder = true;
            if (_ShoppingCartGroupId != null && _ShoppingCartGroupId != "")
                IsInputParamShoppingCartGroupId = true;

            CatalogShoppingCart = _CatalogShoppingCart;
            if (_RetryOrder != null)
                CatalogOrder = _RetryOrder;
            else if (_Order != null)
                CatalogOrder = _Order;
            ShoppingCartGroupId = _ShoppingCartGroupId;
            FinalFundsTobeAddedINR = _FundsToBeProcessedINR;
            FinalFundsTobeAddedUSD = _FundsToBeProcessedUSD;

            // The service must exist before either command runs, since both reach it through the
            // order helpers.
            _DataService = new DataService();

            InitializePayModes();

            InitializeNetBankingBanks();
            // The bank sentinel is set before the tab index because the SelectedTabIndex setter
            // runs IsNetBankingSelectionValid, which reads SelectedPayModeAndBankId; with tab "0"
            // that call clears NetBankingErrorMsg.
            SelectedPayModeAndBankId = "-1";
            SelectedTabIndex = "0";
            // Starts tab 0 on the first radio choice, so an untouched screen resolves to mode 11
            // with bank "70".
            IsCCRadioButtonSuccess = 1;

            memberId = App.member.Id;

            IsExpertToBeDisplayed = true;
        }

        /// <summary>
        /// Builds the same four pay modes in one of two orders, chosen only from the country code
        /// of the member's first phone; a member with no phones gets the list that starts with
        /// Credit Card.
        /// </summary>
        private void InitializePayModes()
        {
            bool isUserHasIndianPhone = false;
            if (App.member.Phones != null && App.member.Phones.Count > 0)
            {
                // The flag becomes true when the first phone's country code is anything other than
                // "IN", and in that case the list below starts with Paypal instead of Credit Card.
                if (App.member.Phones[0].Country.Code != "IN")
                {
                    isUserHasIndianPhone = true;
                }
            }
            if (!isUserHasIndianPhone)
            {
                PayModes = new List<obPayMode> {

                    new obPayMode
                    {
                        PayMode="Credit Card",
                        PayModeId="11"
                    },
                     new obPayMode
                    {
                        PayMode="Paypal & Credit Cards",
                        PayModeId="12"
                    },
                    new obPayMode
                    {
                        PayMode="NetBanking",
                        PayModeId="15"
                    },
                    new obPayMode
                    {
                        PayMode="Debit Cards",
                        PayModeId="14"
                    }
                };
            }
            else
            {
                PayModes = new List<obPayMode> {
                     new obPayMode
                    {
                        PayMode="Paypal & Credit Cards",
                        PayModeId="12"
                    },
                    new obPayMode
                    {
                        PayMode="Credit Card",
                        PayModeId="11"
                    },
                    new obPayMode
                    {
                        PayMode="NetBanking",
                        PayModeId="15"
                    },
                    new obPayMode
                    {
                        PayMode="Debit Cards",
                        PayModeId="14"
                    }
                };
            }
        }
        /// <summary>
        /// Fixed netbanking bank list. Each PayModeAndBankId joins a pay-mode id and a bank id with
        /// an underscore; for example, "22_50" gives pay mode "22" and bank "50" when split at '_'.
        /// The pay-mode part differs per bank, so it is sent instead of the NetBanking id 15.
        /// </summary>
        private void InitializeNetBankingBanks()
        {

            NetBankingBanks = new List<obNetBankingBank> {
                        new obNetBankingBank
                        {
                            BankName="Allahabad Bank", PayModeAndBankId="35_280"
                        },
                        new obNetBankingBank
                        {
                            BankName="Axis Bank", PayModeAndBankId="22_50"
                        },
                        new obNetBankingBank
                        {
                            BankName="Bank of Bahrain and Kuwait", PayModeAndBankId="36_340"
                        },
                         new obNetBankingBank
                        {
                            BankName="Bank of Baroda", PayModeAndBankId="37_310"
                        },
                        new obNetBankingBank
                        {
                            BankName="Bank of India", PayModeAndBankId="31_240"
                        },
                       new obNetBankingBank
                        {
                            BankName="Bank of Maharashtra", PayModeAndBankId="38_750"
                        },
                       new obNetBankingBank
                        {
                            BankName="Bank of Rajasthan", PayModeAndBankId="27_170"
                        },
                      new obNetBankingBank
                        {
                            BankName="Canara Bank", PayModeAndBankId="39_930"
                        },
                        new obNetBankingBank
                        {
                            BankName="Central Bank of India", PayModeAndBankId="40_740"
                        },
                      new obNetBankingBank
                        {
                            BankName="Corporation Bank", PayModeAndBankId="24_120"
                        },
                      new obNetBankingBank
                        {
                            BankName="DCB Bank", PayModeAndBankId="41_540"
                        },
                      new obNetBankingBank
                        {
                            BankName="Deutsche Bank", PayModeAndBankId="42_330"
                        },
                      new obNetBankingBank
                        {
                            BankName="Dhanlaxmi Bank", PayModeAndBankId="43_370"
                        },
                     new obNetBankingBank
                        {
                            BankName="Federal Bank", PayModeAndBankId="33_270"
                        },
                      new obNetBankingBank
                        {
                            BankName="HDFC Bank", PayModeAndBankId="34_300"
                        },
                      new obNetBankingBank
                        {
                            BankName="I-Cash Card", PayModeAndBankId="44_460"
                        },
                      new obNetBankingBank
                        {
                            BankName="ICICI Bank", PayModeAndBankId="21_10"
                        },
                      new obNetBankingBank
                        {
                            BankName="IDBI Bank", PayModeAndBankId="45_520"
                        },
                      new obNetBankingBank
                        {
                            BankName="Indian Bank", PayModeAndBankId="46_490"
                        },
                     new obNetBankingBank
                        {
                            BankName="Indian Overseas NetBanking", PayModeAndBankId="47_420"
                        },
                     new obNetBankingBank
                        {
                            BankName="ING Vysya Bank", PayModeAndBankId="48_830"
                        },
                     new obNetBankingBank
                        {
                            BankName="ITZ Cash Card", PayModeAndBankId="32_250"
                        },
                     new obNetBankingBank
                        {
                            BankName="J&K Bank", PayModeAndBankId="49_350"
                        },
                     new obNetBankingBank
                        {
                            BankName="Karnataka Bank", PayModeAndBankId="25_140"
                        },
                     new obNetBankingBank
                        {
                            BankName="Karur Vysya Bank", PayModeAndBankId="50_760"
                        },
                     new obNetBankingBank
                        {
                            BankName="Kotak Mahindra Bank", PayModeAndBankId="51_910"
                        },
                    new obNetBankingBank
                        {
                            BankName="Oriental Bank of Commerce", PayModeAndBankId="26_160"
                        },
                    new obNetBankingBank
                        {
                            BankName="Oxicash", PayModeAndBankId="29_220"
                        },
                    new obNetBankingBank
                        {
                            BankName="South Indian Bank", PayModeAndBankId="28_180"
                        },
                    new obNetBankingBank
                        {
                            BankName="Standard Chartered Bank", PayModeAndBankId="52_450"
                        },
                    new obNetBankingBank
                        {
                            BankName="State Bank Of Bikaner and Jaipur", PayModeAndBankId="53_950"
                        },
                    new obNetBankingBank
                        {
                            BankName="State Bank of Hyderabad", PayModeAndBankId="54_560"
                        },
                    new obNetBankingBank
                        {
                            BankName="State Bank of India", PayModeAndBankId="55_530"
                        },
                   new obNetBankingBank
                        {
                            BankName="State Bank of Mysore", PayModeAndBankId="56_550"
                        },
                   new obNetBankingBank
                        {
                            BankName="State Bank of Patiala", PayModeAndBankId="57_880"
                        },
                   new obNetBankingBank
                        {
                            BankName="State Bank of Travencore", PayModeAndBankId="58_680"
                        },
                  new obNetBankingBank
                        {
                            BankName="Tamilnad Mercantile Bank", PayModeAndBankId="59_620"
                        },
                   new obNetBankingBank
                        {
                            BankName="Union Bank of India", PayModeAndBankId="60_190"
                        },
                   new obNetBankingBank
                        {
                            BankName="United Bank Of India", PayModeAndBankId="71_570"
                        },
                   new obNetBankingBank
                        {
                            BankName="Vjaya Bank", PayModeAndBankId="30_200"
                        },
                   new obNetBankingBank
                        {
                            BankName="Yes Bank", PayModeAndBankId="23_130"
                        }
            };
        }

        #endregion

        public string Name => "Pay Mode";

        #region Properties
        public int IsCCRadioButtonSuccess
        {
            get { return isCCRadioButtonSuccess; }
            set { isCCRadioButtonSuccess = value; OnPropertyChanged("IsCCRadioButtonSuccess"); }
        }
        public List<obNetBankingBank> NetBankingBanks
        {
            get { return netBankingBanks; }
            set { netBankingBanks = value; OnPropertyChanged("NetBankingBanks"); }
        }

        public List<obPayMode> PayModes
        {
            get { return payModes; }
            set { payModes = value; OnPropertyChanged("PayModes"); }
        }
        public string SelectedPayModeAndBankId
        {
            get { return selectedPayModeAndBankId; }
            set { selectedPayModeAndBankId = value; OnPropertyChanged("SelectedPayModeAndBankId"); }
        }
        public string SelectedTabIndex
        {
            get { return selectedTabIndex; }
            // Changing tab re-runs netbanking validation, so the error text appears or clears as
            // soon as the user moves onto or off tab "1" with no bank chosen.
            set { selectedTabIndex = value; OnPropertyChanged("SelectedTabIndex"); IsNetBankingSelectionValid(); }
        }
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; OnPropertyChanged("ErrorMessage"); }
        }
        public string SelectedPaymentMode
        {
            get { return selectedPaymentMode; }
            set { selectedPaymentMode = value; OnPropertyChanged("SelectedPaymentMode"); }
        }
        public string SelectedBankId
        {
            get { return selectedBankId; }
            set { selectedBankId = value; OnPropertyChanged("SelectedBankId"); }
        }
        public string NetBankingErrorMsg
        {
            get { return netBankingErrorMsg; }
            set { netBankingErrorMsg = value; OnPropertyChanged("NetBankingErrorMsg"); }
        }
        /// <summary>
        /// OrderId, OrderIdLong, CatalogItem, CatalogShoppingCart and CatalogOrder raise no change
        /// notification; they hold state for the commands rather than for bindings.
        /// </summary>
        public string OrderId
        {
            get { return orderId; }
            set
            {
                orderId = value;
            }
        }
        public string OrderIdLong
        {
            get { return orderIdLong; }
            set
            {
                orderIdLong = value;
            }
        }

        public Item CatalogItem
        {
            get { return catalogItem; }
            set
            {
                catalogItem = value;
            }
        }
        public obShoppingCart CatalogShoppingCart
        {
            get { return catalogShoppingCart; }
            set
            {
                catalogShoppingCart = value;
            }
        }
        public obOrder CatalogOrder
        {
            get { return catalogOrder; }
            set
            {
                catalogOrder = value;
            }
        }

        public bool IsExpertToBeDisplayed
        {
            get { return isExpertToBeDisplayed; }
            set { isExpertToBeDisplayed = value; OnPropertyChanged("IsExpertToBeDisplayed"); }
        }

        public decimal AddingFundsINR
        {
            get { return addingFundsINR; }
            set { addingFundsINR = value; OnPropertyChanged("AddingFundsINR"); }
        }
        public decimal AddingFundsUSD
        {
            get { return addingFundsUSD; }
            set { addingFundsUSD = value; OnPropertyChanged("AddingFundsUSD"); }
        }
        public decimal ClientBalanceINR
        {
            get { return clientBalanceINR; }
            set { clientBalanceINR = value; OnPropertyChanged("ClientBalanceINR"); }
        }
        public decimal ClientBalanceUSD
        {
            get { return clientBalanceUSD; }
            set { clientBalanceUSD = value; OnPropertyChanged("ClientBalanceUSD"); }
        }
        public decimal FinalFundsTobeAddedINR
        {
            get { return finalFundsTobeAddedINR; }
            set { finalFundsTobeAddedINR = value; OnPropertyChanged("FinalFundsTobeAddedINR"); }
        }
        public decimal FinalFundsTobeAddedUSD
        {
            get { return finalFundsTobeAddedUSD; }
            set { finalFundsTobeAddedUSD = value; OnPropertyChanged("FinalFundsTobeAddedUSD"); }
        }
        public bool IsPayModePart2Displayed
        {
            get { return isPayModePart2Displayed; }
            set { isPayModePart2Displayed = value; OnPropertyChanged("IsPayModePart2Displayed"); }
        }
        public string ShoppingCartGroupId
        {
            get { return shoppingCartGroupId; }
            set { shoppingCartGroupId = value; OnPropertyChanged("ShoppingCartGroupId"); }
        }
        #endregion

        #region OnPayModeSelected
        /// <summary>
        /// Raises PayModes again without replacing the list, so bound views re-read it after an
        /// item's selection changes; ExecuteInitiateAddFundsCommandXamarin reads IsSelected from
        /// those same items.
        /// </summary>
        public void RaisePayModePropertyChange()
        {
            OnPropertyChanged("PayModes");
        }
        #endregion

        #region TopPageBarEvent
        /// <summary>
        /// Back navigation is left to whoever subscribes; the view model does not pop the page
        /// itself.
        /// </summary>
        public event Action OnTopPageBarBackButtonClicked;
        #endregion

        #region Command Button Back Click
        Command onBackButtonClickCommand;
        public Command OnBackButtonClickCommand => onBackButtonClickCommand ?? (onBackButtonClickCommand = new Command(ExecuteOnBackButtonClickCommand));
        private async void ExecuteOnBackButtonClickCommand(object parameter)
        {
            // The event is invoked without a null check, so a subscriber must be attached before
            // this command runs.
            OnTopPageBarBackButtonClicked();
        }
        #endregion

        #region Old Work


        /// <summary>
        /// Earlier form of CreateOrderInDB that needs a non-null cart, because it reads objCart.Id
        /// directly, and it sets no cart group id.
        /// </summary>
        private async Task<obOrder> CreateOrderInDBOld(obShoppingCart objCart)
        {
            try

            {
                obOrder objOrder = new obOrder();
                objOrder.UserId = App.member.Id;
                objOrder.ShoppingCartId = objCart.Id;
                objOrder.SiteId = App.SiteId;
                objOrder.IsOrderByApp = true;
                objOrder.PaymentModeId = SelectedPaymentMode;
                objOrder.OrderStatus = OrderStatus.PendingPayment;
                objOrder.PaymentProcessedINR = FinalFundsTobeAddedINR;
                objOrder.PaymentProcessedUSD = FinalFundsTobeAddedUSD;
                obOrder result = new obOrder();
                result = await _DataService.AddOrder(objOrder);
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion


        #region New


        /// <summary>
        /// Builds a pending-payment order for the member and site from either a cart or a cart
        /// group id, and returns the service result, which carries the Id and InitialAccessCode
        /// that RedirectToPG needs. Callers pass one of the two: a cart with a null group id, or a
        /// null cart with a group id. Exceptions reach the caller unchanged.
        /// </summary>
        private async Task<obOrder> CreateOrderInDB(obShoppingCart objCart, string _ShoppingCartGroupId)
        {
            try
            {
                obOrder objOrder = new obOrder();
                objOrder.UserId = App.member.Id;
                // The cart id is set only when a cart with an Id is supplied, so on the group-id
                // path ShoppingCartId keeps its default.
                if(objCart!=null && objCart.Id!=null)
                    objOrder.ShoppingCartId = objCart.Id;
                objOrder.ShoppingCartGroupId = _ShoppingCartGroupId;
                objOrder.SiteId = App.SiteId;
                objOrder.IsOrderByApp = true;
                // SelectedPaymentMode must already be assigned by the command's selection step;
                // the amounts are those given to the constructor.
                objOrder.PaymentModeId = SelectedPaymentMode;
                objOrder.OrderStatus = OrderStatus.PendingPayment;
                objOrder.PaymentProcessedINR = FinalFundsTobeAddedINR;
                objOrder.PaymentProcessedUSD = FinalFundsTobeAddedUSD;
                obOrder result = new obOrder();

                result = await _DataService.AddOrder(objOrder);
                return result;
            
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion


        #region Redirect To Payment Gateway
        /// <summary>
        /// Opens the gateway page on the detail navigation stack of the main MasterDetailPage,
        /// passing the URL and the order to WebBrowserViewModel. Nothing happens unless the order
        /// has a non-empty Id and a non-null InitialAccessCode, which also covers a null
        /// CatalogOrder after a failed create.
        /// </summary>
        async void RedirectToPG(obOrder obj)
        {
            if(obj != null && obj.Id != "" && obj.Id != null && obj.InitialAccessCode!=null)
            {

                string tempUrl = "";
                string tempOrderId = "";
                // A retry sends a fresh gateway order id on each attempt by appending the current
                // Unix milliseconds, so Id "A12" becomes "A12-" followed by the millisecond count;
                // a first attempt sends the Id as is.
                if (IsInputParamRetryOrder)
                {
                    tempOrderId = obj.Id + "-" + ReturnMillis();
                }
                else
                {
                    tempOrderId = obj.Id;
                }
                // The query string is the member id, order id and access code joined by
                // underscores; the two test-on-dev-DB settings append the "_wbdv" suffix to it.
                if(AppObject._UseWebApiUrl == UseWebApiUrl.ProductionTestOnDevDB || AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecuredTestOnDevDB)
                {
                    tempUrl = BillJunction.RedirectToPGPreURL + "?" + App.member.Id + "_" + tempOrderId + "_" + obj.InitialAccessCode + "_wbdv";
                }
                else
                {
                    tempUrl = BillJunction.RedirectToPGPreURL + "?" + App.member.Id + "_" + tempOrderId + "_" + obj.InitialAccessCode;
                }
                MainViewIconVisibility _MainViewModel = new MainViewIconVisibility();
                _MainViewModel.IsBackButtonVisible = true;
                _MainViewModel.IsMenuIconVisible = false;
                _MainViewModel.IsOnPageMenuBarVisible = false;
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new WebBrowserPage()
                {
                    BindingContext = new WebBrowserViewModel(Navigation, tempUrl, obj)
                    {
                        Navigation = Navigation
                    }
                });
            }
        }

        /// <summary>
        /// Shows the order details page for the order instead of the gateway;
        /// ExecuteInitiateAddFundsCommand uses it for the local API settings. The three boolean
        /// arguments are passed through to OrderDetailsSuccessfulViewModel as they stand.
        /// </summary>
        async void RedirectToOrderPendingFailed(obOrder obj)
        {
            MainViewIconVisibility _MainViewModel = new MainViewIconVisibility();
            _MainViewModel.IsBackButtonVisible = true;
            _MainViewModel.IsMenuIconVisible = false;
            _MainViewModel.IsOnPageMenuBarVisible = false;
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new Pages.OrderDetailsSuccessfulPage()
            {
                BindingContext = new OrderDetailsSuccessfulViewModel(Navigation, obj, true, false, true)
                {
                    Navigation = Navigation
                }
            });
        }
        #endregion

        #region InitiateAddFundsCommand

        Command initiateAddFundsCommand;
        /// <summary>
        /// The command is created on first read and then cached, so every binding gets the same
        /// instance that ChangeCanExecute is raised on.
        /// </summary>
        public Command InitiateAddFundsCommand => initiateAddFundsCommand ?? (initiateAddFundsCommand = new Command(ExecuteInitiateAddFundsCommand));

        /// <summary>
        /// Tabbed flow: validate the netbanking choice, map the tab to a pay mode, then create or
        /// update the order, with the redirect left to the finally block. The two checks run before
        /// the IsBusy guard and outside the try, so a failed check returns without reaching finally
        /// and without redirecting.
        /// </summary>
        private async void ExecuteInitiateAddFundsCommand()
        {
            if (!IsNetBankingSelectionValid())
                return;
            if (!AssignFinalPaymentMode())
                return;
            if (IsBusy)
                return;
            IsBusy = true;
            // Raised after IsBusy changes so the bound button re-queries whether it can run.
            InitiateAddFundsCommand.ChangeCanExecute();
            try
            {
                #region New


                // On this path an existing order is only updated when it is a retry; a non-retry
                // order goes straight to the redirect with its current values.
                if (CatalogOrder != null)
                {
                    if (IsInputParamRetryOrder)
                    {
                        // Update the existing entry with any new PM
                        obOrder objOrderTemp = await UpdateOrderStatusBeforePGForRetryOrder();
                        // On success only InitialAccessCode is copied from the response. The
                        // return does not skip the finally block, so the redirect still runs with
                        // the updated order.
                        if (objOrderTemp.ReturnStatus == ReturnStatus.Successfull)
                        {
                            CatalogOrder.InitialAccessCode = objOrderTemp.InitialAccessCode;
                            return;
                        }
                    }
                }
                else
                {
                    // With no order, a cart takes precedence over a cart group id; if neither is
                    // present, CatalogOrder stays null and the finally block does nothing.
                    if (CatalogShoppingCart != null)
                    {
                        // Insert new entry

                        // Insert in the orders
                        obOrder result = await CreateOrderInDB(CatalogShoppingCart, null);
                        // The created order replaces CatalogOrder, and the finally block redirects
                        // with it.
                        CatalogOrder = result;
                    }
                    else if(ShoppingCartGroupId != null && ShoppingCartGroupId!="")
                    {

                        obOrder result = await CreateOrderInDB(null, ShoppingCartGroupId);
                        CatalogOrder = result;
                    }
                }
                
                #endregion
            }
            catch (Exception ex)
            {
                // Exceptions are reported to the user, and the finally block alone decides where to
                // go based on whatever CatalogOrder holds at this point.
                ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to process the order. Please try again.", "OK");
            }
            finally
            {
                // Busy state is cleared before any navigation, so the command can run again even
                // while the next page is being pushed.
                IsBusy = false;
                InitiateAddFundsCommand.ChangeCanExecute();
                
                if (CatalogOrder != null)
                {

                    // For the two local API settings the order details page is shown and the pages
                    // below the top are removed; every other setting goes to the payment gateway.
                    if(AppObject._UseWebApiUrl==UseWebApiUrl.Local || AppObject._UseWebApiUrl == UseWebApiUrl.LocalSecured)
                    {
                        // Same guard as RedirectToPG: without an Id or an access code, no page is
                        // shown.
                        if (CatalogOrder.Id != "" && CatalogOrder.Id != null && CatalogOrder.InitialAccessCode != null)
                        {
                            RedirectToOrderPendingFailed(CatalogOrder);
                            await ((RootPage)Application.Current.MainPage).RemovePagesBelowTop();
                        }
                    }
                    else
                    {
                        // RedirectToPG is async void and is not awaited, so this command returns
                        // before the gateway page appears.
                        RedirectToPG(CatalogOrder);
                    }
                }
            }

        }


        Command initiateAddFundsCommandXamarin;
        public Command InitiateAddFundsCommandXamarin => initiateAddFundsCommandXamarin ?? (initiateAddFundsCommandXamarin = new Command(ExecuteInitiateAddFundsCommandXamarin));

        /// <summary>
        /// List-based flow: the pay mode comes from the IsSelected flags on the PayModes and
        /// NetBankingBanks items rather than from a tab index. If several items are selected, the
        /// last one in list order wins, because each match overwrites SelectedPaymentMode and
        /// SelectedBankId.
        /// </summary>
        private async void ExecuteInitiateAddFundsCommandXamarin()
        {
            bool isValidatedPaymentMode = false;
            bool isFoundNetBanking = false;
            bool isProperBankSelected = false;
            foreach (var value in PayModes)
            {
                if (value.IsSelected)
                {
                    isValidatedPaymentMode = true;
                    // For NetBanking (id 15), the actual pay mode and bank come from the selected
                    // bank; for example, "21_10" gives mode "21" and bank "10". Choosing
                    // NetBanking with no bank stops the command below.
                    if (value.PayModeId == "15")
                    {
                        isFoundNetBanking = true;

                        foreach (var innervalue in NetBankingBanks)
                        {
                            if (innervalue.IsSelected)
                            {
                                isProperBankSelected = true;
                                SelectedPaymentMode = innervalue.PayModeAndBankId.Split('_')[0];
                                SelectedBankId = innervalue.PayModeAndBankId.Split('_')[1];
                            }
                        }
                    }
                    else if (value.PayModeId == "12")
                    {
                        // Paypal (12) goes with an empty bank id, and the other modes (11 and 14)
                        // use bank "70", matching AssignFinalPaymentMode.
                        SelectedPaymentMode = value.PayModeId;
                        SelectedBankId = "";
                    }
                    else
                    {
                        SelectedPaymentMode = value.PayModeId;
                        SelectedBankId = "70";
                    }
                }
            }
            // Nothing selected, or NetBanking without a bank, returns before the busy guard and
            // the try block, so no order call and no redirect happen.
            if (!isValidatedPaymentMode)
                return;
            if (isFoundNetBanking && !isProperBankSelected)
                return;

            if (IsBusy)
                return;
            IsBusy = true;
            initiateAddFundsCommandXamarin.ChangeCanExecute();

            try
            {

                #region New
                
                // Unlike the tabbed flow, an existing order is always sent through
                // UpdateOrderStatusBeforePGForRetryOrder, since both branches make the same call;
                // IsInputParamRetryOrder still decides the gateway order id suffix.
                if (CatalogOrder != null)
                {
                    if (IsInputParamRetryOrder)
                    {
                        // Update the existing entry with any new PM
                        obOrder objOrderTemp = await UpdateOrderStatusBeforePGForRetryOrder();
                        // On success only the new InitialAccessCode is copied; the return still
                        // passes through the finally block, which redirects.
                        if (objOrderTemp.ReturnStatus == ReturnStatus.Successfull)
                        {
                            CatalogOrder.InitialAccessCode = objOrderTemp.InitialAccessCode;
                            return;
                        }
                    }
                    else
                    {
                        obOrder objOrderTemp = await UpdateOrderStatusBeforePGForRetryOrder();
                        if (objOrderTemp.ReturnStatus == ReturnStatus.Successfull)
                        {
                            CatalogOrder.InitialAccessCode = objOrderTemp.InitialAccessCode;
                            return;
                        }
                    }
                }
                else if (CatalogShoppingCart != null)
                {
                    // Insert new entry

                    // Insert in the orders
                    obOrder result = await CreateOrderInDB(CatalogShoppingCart, null);
                    CatalogOrder = result;
                    // Every return in this try, including the one in the catch, is followed by the
                    // finally block, so RedirectToPG runs in every case that reaches the try.
                    return;
                }
                else if (ShoppingCartGroupId != null && ShoppingCartGroupId != "")
                {
                    // Insert new entry

                    // Insert in the orders
                    obOrder result = await CreateOrderInDB(null, ShoppingCartGroupId);
                    CatalogOrder = result;
                }
                
                #endregion

                return;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to process the order. Please try again.", "OK");
                return;
            }
            finally
            {
                IsBusy = false;
                initiateAddFundsCommandXamarin.ChangeCanExecute();

                // Called even when CatalogOrder is null or the create failed; RedirectToPG's own
                // guard decides whether a page opens. This flow has no local-API branch.
                RedirectToPG(CatalogOrder);
            }

        }
        #endregion

        #region Helper Methods       
        /// <summary>
        /// Milliseconds since the Unix epoch in UTC; TotalMilliseconds is a double, and
        /// Convert.ToInt64 rounds it to the nearest whole number.
        /// </summary>
        public long ReturnMillis()

        {

            DateTime UnixRef = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            long milis = Convert.ToInt64((DateTime.UtcNow - UnixRef).TotalMilliseconds);

            return milis;

        }
        /// <summary>
        /// Fails only for tab "1" with the "-1" sentinel, setting NetBankingErrorMsg; every other
        /// case clears it. It runs from the SelectedTabIndex setter and at the start of
        /// ExecuteInitiateAddFundsCommand.
        /// </summary>
        bool IsNetBankingSelectionValid()
        {
            if (SelectedTabIndex == "1" && SelectedPayModeAndBankId == "-1")
            {
                NetBankingErrorMsg = "Please select the bank for netbanking";
                return false;
            }
            else
                NetBankingErrorMsg = "";

            return true;
        }
        /// <summary>
        /// Turns the tab state into SelectedPaymentMode and SelectedBankId. It returns false only
        /// for tab "1" without a bank, with ErrorMessage set. Otherwise it clears ErrorMessage and
        /// returns true, including for tab values outside "0" to "2" or a radio value other than 1
        /// or 2, which leave the previous selection untouched.
        /// </summary>
        bool AssignFinalPaymentMode()
        {

            if (SelectedTabIndex == "0")
            {
                if (IsCCRadioButtonSuccess == 1)
                {
                    SelectedPaymentMode = "11";
                    SelectedBankId = "70";
                }
                else if (IsCCRadioButtonSuccess == 2)
                {
                    SelectedPaymentMode = "12";
                    SelectedBankId = "";
                }
            }
            else if (SelectedTabIndex == "1")
            {
                if (SelectedPayModeAndBankId == "-1")
                {
                    ErrorMessage = "Please select the payment mode";
                    return false;
                }
                // A value such as "38_750" gives mode "38" and bank "750"; a value without an
                // underscore would make index 1 throw IndexOutOfRangeException.
                SelectedPaymentMode = SelectedPayModeAndBankId.Split('_')[0];
                SelectedBankId = SelectedPayModeAndBankId.Split('_')[1];
            }
            else if (SelectedTabIndex == "2")
            {
                SelectedPaymentMode = "14";
                SelectedBankId = "70";
            }
            ErrorMessage = "";
            return true;
        }
        #endregion


        /// <summary>
        /// Rewrites CatalogOrder in place with the current site, pay mode and amounts,
        /// TxnInProgress payment status and PendingPayment order status. It then sends the order
        /// and returns the service response, whose ReturnStatus and InitialAccessCode the callers
        /// read. CatalogOrder must be non-null; both commands call this only inside a CatalogOrder
        /// != null check.
        /// </summary>
        private async Task<obOrder> UpdateOrderStatusBeforePGForRetryOrder()
        {
            try

            {
                CatalogOrder.UserId = CatalogOrder.UserId;
                CatalogOrder.Id = CatalogOrder.Id;
                CatalogOrder.SiteId = App.SiteId;
                CatalogOrder.IsOrderByApp = true;
                CatalogOrder.PaymentModeId = SelectedPaymentMode;
                CatalogOrder.PaymentStatus = PaymentStatus.TxnInProgress;
                CatalogOrder.OrderStatus = OrderStatus.PendingPayment;
                CatalogOrder.PaymentProcessedINR = FinalFundsTobeAddedINR;
                CatalogOrder.PaymentProcessedUSD = FinalFundsTobeAddedUSD;
                obOrder result = new obOrder();
                result = await _DataService.UpdateOrderStatusBeforePGForRetryOrder(CatalogOrder);
                return result;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
