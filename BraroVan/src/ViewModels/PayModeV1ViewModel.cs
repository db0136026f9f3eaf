/*
 * Drives the payment-mode screen: it lists the selectable modes, creates or updates the order
 * being paid, and starts the chosen gateway. A tap on a mode runs OnPaymentModeClickCommand, which
 * stores the order in CatalogOrder and then either launches the RazorPay activity through a
 * dependency service or, for PayPal, opens a browser page with a built redirect URL. The RazorPay
 * outcome comes back through the app-wide IPaymentResultListenerPCL event into
 * SendPaymentResponseToPCL. That handler runs UpdateOrderStatusAndClientAccountAfterPGCommand,
 * which saves the result and navigates to a success or pending/failed page. IsBusy blocks re-entry
 * in both commands, and a static field makes sure only one instance is subscribed to the shared
 * listener at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Helpers.Interface;
using BraroVan.Models;
using BraroVan.MyModels;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;
using System.Security.Cryptography.X509Certificates;
using BraroVan.Controls;
using Newtonsoft.Json;
using System.Threading.Tasks;
using BraroVan.Statics;
using Xamarin.Essentials;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// View model bound to the pay-mode page. Its order, cart and amount inputs come only through
    /// the constructor; the gateway result arrives later through the listener event.
    /// </summary>
    public class PayModeV1ViewModel : BaseViewModel
    {
        readonly DataService _DataService;
        public event Action OnTopPageBarBackButtonClicked;
        /// <summary>
        /// Backing value for IsCCRadioButtonSuccess; the constructor sets it to 1, and every change
        /// raises PropertyChanged.
        /// </summary>
        private int isCCRadioButtonSuccess;
        public string Name => "Pay Mode";

        public int IsCCRadioButtonSuccess
        {
            get { return isCCRadioButtonSuccess; }
            set
            {
                isCCRadioButtonSuccess = value;
                OnPropertyChanged("IsCCRadioButtonSuccess");
            }
        }

        /// <summary>
        /// Static, so it is shared by all instances. It records which instance's
        /// SendPaymentResponseToPCL is currently attached to App.PaymentResultListenerPCL.
        /// </summary>
        private static PayModeV1ViewModel subscribedViewModel;

        /// <summary>
        /// Resolves the platform listener once into the App-level static, then moves the event
        /// subscription to this instance. For example, if instance A is subscribed and B reads this
        /// property, A's handler is removed, B's is added and B is recorded. A second read by B
        /// changes nothing, so B's handler is not attached twice and A no longer gets responses.
        /// </summary>
        public BraroVan.Helpers.Interface.IPaymentResultListenerPCL PaymentResultListener
        {
            get
            {
                if (App.PaymentResultListenerPCL == null)
                {
                    // resolve the dependency service for razorpay present in platform specific branch and initialize the variable accordingly  
                    App.PaymentResultListenerPCL = DependencyService.Get<BraroVan.Helpers.Interface.IPaymentResultListenerPCL>();
                }
                if (subscribedViewModel != this)
                {
                    // The previous instance is detached before this one is attached, so one
                    // gateway response never triggers updates in two view models.
                    if (subscribedViewModel != null)
                        App.PaymentResultListenerPCL.OnPaymentResponseFromPG -= subscribedViewModel.SendPaymentResponseToPCL;
                    App.PaymentResultListenerPCL.OnPaymentResponseFromPG += SendPaymentResponseToPCL;
                    subscribedViewModel = this;
                }

                return App.PaymentResultListenerPCL;
            }
        }

        private List<obNetBankingBank> netBankingBanks;
        public List<obNetBankingBank> NetBankingBanks
        {
            get { return netBankingBanks; }
            set
            {
                netBankingBanks = value;
                OnPropertyChanged("NetBankingBanks");
            }
        }
        private List<obPayMode> payModes;
        public List<obPayMode> PayModes
        {
            get { return payModes; }
            set
            {
                payModes = value;
                OnPropertyChanged("PayModes");
            }
        }

        private obPayMode paypalPayMode;
        public obPayMode PaypalPayMode
        {
            get { return paypalPayMode; }
            set
            {
                paypalPayMode = value;
                OnPropertyChanged("PaypalPayMode");
            }
        }

        /// <summary>
        /// The constructor sets this to "-1" before any selection is made.
        /// </summary>
        private string selectedPayModeAndBankId;
        public string SelectedPayModeAndBankId
        {
            get { return selectedPayModeAndBankId; }
            set
            {
                selectedPayModeAndBankId = value;
                OnPropertyChanged("SelectedPayModeAndBankId");
            }
        }
        private string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }
        /// <summary>
        /// Set from the tapped mode at the start of the click handler. CreateOrderInDB and
        /// UpdateOrderStatusBeforePGForRetryOrder read it to fill PaymentMode and PaymentModeId, so
        /// it must be set before either runs.
        /// </summary>
        private PaymentMode selectedPaymentMode;
        public PaymentMode SelectedPaymentMode
        {
            get { return selectedPaymentMode; }
            set
            {
                selectedPaymentMode = value;
                OnPropertyChanged("SelectedPaymentMode");
            }
        }
        private string selectedBankId;
        public string SelectedBankId
        {
            get { return selectedBankId; }
            set
            {
                selectedBankId = value;
                OnPropertyChanged("SelectedBankId");
            }
        }
        private string netBankingErrorMsg;
        public string NetBankingErrorMsg
        {
            get { return netBankingErrorMsg; }
            set
            {
                netBankingErrorMsg = value;
                OnPropertyChanged("NetBankingErrorMsg");
            }
        }
        private string orderId;

        /// <summary>
        /// This and the plain properties below it raise no PropertyChanged, so bindings to them are
        /// not refreshed when they change.
        /// </summary>
        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }

        private string orderIdLong;

        public string OrderIdLong
        {
            get { return orderIdLong; }
            set { orderIdLong = value; }
        }

        private Item catalogItem;

        public Item CatalogItem
        {
            get { return catalogItem; }
            set { catalogItem = value; }
        }

        private obShoppingCart catalogShoppingCart;

        public obShoppingCart CatalogShoppingCart
        {
            get { return catalogShoppingCart; }
            set { catalogShoppingCart = value; }
        }

        private obOrder catalogOrder;

        /// <summary>
        /// The order being paid. The constructor fills it from the retry order or the order;
        /// otherwise the first tap creates it. Once it is non-null, later taps take the update
        /// branch instead of creating another order.
        /// </summary>
        public obOrder CatalogOrder
        {
            get { return catalogOrder; }
            set { catalogOrder = value; }
        }

        private bool isExpertToBeDisplayed;
        public bool IsExpertToBeDisplayed
        {
            get { return isExpertToBeDisplayed; }
            set
            {
                isExpertToBeDisplayed = value;
                OnPropertyChanged("IsExpertToBeDisplayed");
            }
        }

        private decimal addingFundsINR;
        public decimal AddingFundsINR
        {
            get => addingFundsINR;
            set
            {
                addingFundsINR = value;
                OnPropertyChanged("AddingFundsINR");
            }
        }
        private decimal addingFundsUSD;
        public decimal AddingFundsUSD
        {
            get => addingFundsUSD;
            set
            {
                addingFundsUSD = value;
                OnPropertyChanged("AddingFundsUSD");
            }
        }
        private decimal clientBalanceINR;
        public decimal ClientBalanceINR
        {
            get => clientBalanceINR;
            set
            {
                clientBalanceINR = value;
                OnPropertyChanged("ClientBalanceINR");
            }
        }

        private decimal clientBalanceUSD;
        public decimal ClientBalanceUSD
        {
            get => clientBalanceUSD;
            set
            {
                clientBalanceUSD = value;
                OnPropertyChanged("ClientBalanceUSD");
            }
        }
        /// <summary>
        /// The INR and USD amounts passed to the constructor. They are copied onto the order's
        /// PaymentProcessedINR/USD, and the INR figure becomes the RazorPay AmountToPG.
        /// </summary>
        private decimal finalFundsTobeAddedINR;
        public decimal FinalFundsTobeAddedINR
        {
            get => finalFundsTobeAddedINR;
            set
            {
                finalFundsTobeAddedINR = value;
                OnPropertyChanged("FinalFundsTobeAddedINR");
            }
        }
        private decimal finalFundsTobeAddedUSD;
        public decimal FinalFundsTobeAddedUSD
        {
            get => finalFundsTobeAddedUSD;
            set
            {
                finalFundsTobeAddedUSD = value;
                OnPropertyChanged("FinalFundsTobeAddedUSD");
            }
        }
        /// <summary>
        /// Set by the constructor only from which optional arguments were non-null.
        /// IsInputParamRetryOrder decides the millisecond suffix added to the PayPal order
        /// reference.
        /// </summary>
        bool IsInputParamShoppingCart = false;
        bool IsInputParamOrder = false;
        bool IsInputParamRetryOrder = false;
        /// <summary>
        /// Copied from App.member.Id in the constructor.
        /// </summary>
        private string memberId;

        private string finalAmount;
        private string refId;
        private bool isPayModePart2Displayed;

        private string shoppingCartGroupId;
        public string ShoppingCartGroupId
        {
            get => shoppingCartGroupId;
            set
            {
                shoppingCartGroupId = value;
                OnPropertyChanged("ShoppingCartGroupId");
            }
        }
        bool IsInputParamCartItems = false;
        bool IsInputParamShoppingCartGroupId = false;
        private EventAggregator eventAggregator;

        public bool IsPayModePart2Displayed
        {
            get => isPayModePart2Displayed;
            set
            {
                isPayModePart2Displayed = value;
                OnPropertyChanged("IsPayModePart2Displayed");
            }
        }
        /// <summary>
        /// All arguments are optional. A retry order takes precedence over an order for
        /// CatalogOrder: if both are passed, CatalogOrder is the retry order and both flags are
        /// true. A group id counts only when it is neither null nor "". App.member must already be
        /// set, because its Id is read here.
        /// </summary>
        public PayModeV1ViewModel(obShoppingCart _CatalogShoppingCart = null,
            obOrder _Order = null,
            obOrder _RetryOrder = null, decimal _FundsToBeProcessedINR = 0, decimal _FundsToBeProcessedUSD = 0, string _ShoppingCartGroupId="") : base(null, null)
        {
            Title = "Payment Mode";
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
            _DataService = new DataService();
            // The pay-mode lists are built here. On an unsupported platform this throws, so the
            // view model cannot be constructed there.
            InitializePayModes();

            SelectedPayModeAndBankId = "-1";
            IsCCRadioButtonSuccess = 1;
            memberId = App.member.Id;
            IsExpertToBeDisplayed = true;
        }
        /// <summary>
        /// Builds the image path prefix for the running platform: empty on Android and iOS,
        /// "Images/" on UWP, and an ArgumentOutOfRangeException anywhere else. It then fills
        /// PayModes with four entries in display order (Cards, Net Banking, UPI, Wallets). PayPal
        /// is kept as a separate PaypalPayMode and is not part of that list.
        /// </summary>
        private void InitializePayModes()
        {
            string resourceImageWPath = "";
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    resourceImageWPath = "";
                    break;
                case Device.iOS:
                    resourceImageWPath = "";
                    break;
                case Device.UWP:
                    resourceImageWPath = "Images/";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            PayModes = new List<obPayMode>
            {
                new obPayMode
                {
                    PayMode ="Cards",
                    PaymentMode = PaymentMode.CreditCard,
                    PayModeId = "3",
                    ResourceImageWPath=resourceImageWPath+"cards.png"
                },
                new obPayMode
                {
                    PayMode ="Net Banking",
                    PaymentMode = PaymentMode.NetBanking,
                    PayModeId = "6",
                    ResourceImageWPath=resourceImageWPath+"netbanking.png"
                },

                new obPayMode
                {
                    PayMode ="UPI",
                    PaymentMode = PaymentMode.UPI,
                    PayModeId = "7",
                    ResourceImageWPath=resourceImageWPath+"upi.png"
                },

                new obPayMode
                {
                    PayMode ="Wallets",
                    PaymentMode = PaymentMode.Wallet,
                    PayModeId = "8",
                    ResourceImageWPath=resourceImageWPath+"wallets.png"
                }
            };
            PaypalPayMode = new obPayMode
            {
                PayMode = "Paypal",
                PaymentMode = PaymentMode.PayPal,
                PayModeId = "12",
                ResourceImageWPath = resourceImageWPath + "paypal.png"
            };
        }
        /// <summary>
        /// Builds a new order for the current member with status InProcess_PaymentModeSelected and
        /// a blank payment status. The cart Id is set only when a cart with a non-null Id is given,
        /// and the group id may be null. Id, OrderIdLong and InitialAccessCode are copied from the
        /// service result onto the locally built object, and that object is returned. Any exception
        /// is rethrown, so the click handler's catch shows the toast.
        /// </summary>
        private async Task<obOrder> CreateOrderInDB(obShoppingCart objCart, string _ShoppingCartGroupId)
        {
            try
            {
                obOrder objOrder = new obOrder();
                objOrder.UserId = App.member.Id;
                if (objCart != null && objCart.Id != null)
                    objOrder.ShoppingCartId = objCart.Id;
                objOrder.ShoppingCartGroupId = _ShoppingCartGroupId;
                objOrder.SiteId = App.SiteId;
                objOrder.IsOrderByApp = true;
                // Converts the enum's underlying value to a byte and then to text. If that value
                // does not fit in a byte, Convert.ToByte throws OverflowException.
                objOrder.PaymentModeId = Convert.ToString(Convert.ToByte(SelectedPaymentMode));
                objOrder.PaymentMode = SelectedPaymentMode;
                objOrder.OrderStatus = OrderStatus.InProcess_PaymentModeSelected;
                objOrder.PaymentStatus = PaymentStatus.Blank;
                objOrder.PaymentProcessedINR = FinalFundsTobeAddedINR;
                objOrder.PaymentProcessedUSD = FinalFundsTobeAddedUSD;

                obOrder objOrderReturned = new obOrder();
                objOrderReturned = await _DataService.AddOrder(objOrder);
                objOrder.Id = objOrderReturned.Id;
                objOrder.OrderIdLong = objOrderReturned.OrderIdLong;
                objOrder.InitialAccessCode = objOrderReturned.InitialAccessCode;
                return objOrder;
            }
            catch(Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Opens the PayPal redirect in an in-app browser page, but only when the order has a
        /// non-empty Id and an access code. The URL is the prefix, then "?", then member id, order
        /// reference and access code joined by "_". The sandbox setting appends "_wbdv", and any
        /// API setting other than the four listed returns without navigating.
        /// </summary>
        private async void RedirectToPG(obOrder obj)
        {
          
            if (obj.Id != "" && obj.Id != null && obj.InitialAccessCode != null)
            {
                string pgurl = "";
                string OrderReferance = "";
                // For a retry, the reference gets a "-" and the current Unix millisecond count
                // appended, so order 42 becomes "42-" plus that count and each retry sends a
                // different reference. Otherwise the bare Id is used.
                if (IsInputParamRetryOrder)
                OrderReferance = obj.Id + "-" + ReturnMillis();
                else
                    OrderReferance = obj.Id;
                if (AppObject._UseWebApiUrl == UseWebApiUrl.ProductionTestOnDevDB || AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecuredTestOnDevDB)
                {
                    pgurl = BillJunction.RedirectToPGPreURLSandbox + "?" + App.member.Id + "_" + OrderReferance + "_" + obj.InitialAccessCode + "_wbdv";
                }
                else if (AppObject._UseWebApiUrl == UseWebApiUrl.Production || AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecured)
                {
                    pgurl = BillJunction.RedirectToPGPreURL + "?" + App.member.Id + "_" + OrderReferance + "_" + obj.InitialAccessCode;
                }
                else
                    return;
                BraroVan.Helpers.MainViewIconVisibility _MainViewIconVisibility = new MainViewIconVisibility()
                {
                    IsBackButtonVisible = true,
                    IsMenuIconVisible = false,
                    IsOnPageMenuBarVisible = false
                };
                // Pushes onto the Detail of the application's MainPage, which must be a
                // MasterDetailPage for the cast to succeed. The browser view model receives the
                // order and this view model's Navigation.
                await ((MasterDetailPage)(Application.Current.MainPage)).Detail.Navigation.PushAsync(new WebBrowserPage
                {
                    BindingContext = new WebBrowserViewModel(this.Navigation, pgurl,obj) { Navigation = this.Navigation }
                });
            }
        }
        /// <summary>
        /// Pushes the success page for the order. Any exception during navigation is caught and
        /// ignored, so the caller sees nothing.
        /// </summary>
        private async void RedirectToOrderDetailsSuccessfulPage(obOrder obj)
        {
            try
            {
                BraroVan.Helpers.MainViewIconVisibility _MainViewIconVisibility = new MainViewIconVisibility()
                {
                    IsBackButtonVisible = true,
                    IsMenuIconVisible = false,
                    IsOnPageMenuBarVisible = false
                };
                await ((MasterDetailPage)(Application.Current.MainPage)).Detail.Navigation.PushAsync(new OrderDetailsSuccessfulPage
                {
                    BindingContext = new OrderDetailsSuccessfulViewModel(this.Navigation, obj,true) { Navigation = this.Navigation }
                });
            }
            catch (Exception ex)
            {
            }
           
        }
        /// <summary>
        /// Pushes the pending/failed page, here through App.CurrentApp.MainPage, with a view model
        /// built from the order alone. Exceptions are likewise caught and ignored.
        /// </summary>
        private async void RedirectToOrderDetailsPendingFailedPage(obOrder obj)
        {
            try
            {
                BraroVan.Helpers.MainViewIconVisibility _MainViewIconVisibility = new MainViewIconVisibility()
                {
                    IsBackButtonVisible = true,
                    IsMenuIconVisible = false,
                    IsOnPageMenuBarVisible = false
                };
                await ((MasterDetailPage)(App.CurrentApp.MainPage)).Detail.Navigation.PushAsync(new OrderDetailsPendingFailedPage
                {
                    BindingContext = new OrderDetailsPendingFailedViewModel(obj, true)
                });
            }
            catch (Exception ex)
            {
            }

        }
        /// <summary>
        /// Returns the milliseconds elapsed since 1970-01-01 UTC. Convert.ToInt64 rounds the
        /// fractional total to the nearest whole number, with ties going to the even value, so 2.5
        /// becomes 2 and 3.5 becomes 4.
        /// </summary>
        public long ReturnMillis()
        {
            System.DateTime baseDate = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            System.DateTime now = System.DateTime.UtcNow;
            System.TimeSpan span;
            span = now.Subtract(baseDate);
            return Convert.ToInt64(span.TotalMilliseconds);
        }
        /// <summary>
        /// Writes the selected mode, blank payment status, in-process status and the constructor
        /// amounts directly onto CatalogOrder, then sends it to the service. CatalogOrder stays
        /// changed even if the service reports failure; the caller checks ReturnStatus. Exceptions
        /// are rethrown to the click handler.
        /// </summary>
        private async Task<obOrder> UpdateOrderStatusBeforePGForRetryOrder()
        {
            try
            {
                CatalogOrder.UserId = CatalogOrder.UserId;
                CatalogOrder.Id = CatalogOrder.Id;
                CatalogOrder.SiteId = App.SiteId;
                CatalogOrder.IsOrderByApp = true;
                CatalogOrder.PaymentModeId = Convert.ToString(Convert.ToByte(SelectedPaymentMode));
                CatalogOrder.PaymentMode = SelectedPaymentMode;
                CatalogOrder.PaymentStatus = PaymentStatus.Blank;
                CatalogOrder.OrderStatus = OrderStatus.InProcess_PaymentModeSelected;
                CatalogOrder.PaymentProcessedINR = FinalFundsTobeAddedINR;
                CatalogOrder.PaymentProcessedUSD = FinalFundsTobeAddedUSD;
                
                obOrder _Order = new obOrder();
                return await _DataService.UpdateOrderStatusBeforePGForRetryOrder(CatalogOrder);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        Command onPaymentModeClickCommand;
        /// <summary>
        /// Created lazily on first access as a Command&lt;obPayMode&gt;, so the binding must pass
        /// an obPayMode as the parameter.
        /// </summary>
        public Command OnPaymentModeClickCommand => onPaymentModeClickCommand ?? (onPaymentModeClickCommand = new Command<obPayMode>(ExecuteOnPaymentModeClickCommand));

        /// <summary>
        /// Entry point for a mode tap. The method is async void and awaits service calls, so IsBusy
        /// turns a second tap during the first into a no-op. The finally block resets IsBusy on
        /// every exit, including the early returns and the catch.
        /// </summary>
        async void ExecuteOnPaymentModeClickCommand(obPayMode _obPayMode)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            OnPaymentModeClickCommand.ChangeCanExecute();
            try
            {

                SelectedPaymentMode = _obPayMode.PaymentMode;
                // An existing order, whether retry or not, is updated on the server, and the fresh
                // access code it returns replaces the old one. A non-successful status shows a
                // toast and stops before any gateway is started.
                if (CatalogOrder !=null)
                {
                    if (IsInputParamRetryOrder)
                    {
                        var orderInfoForRetry = await UpdateOrderStatusBeforePGForRetryOrder();
                        if (orderInfoForRetry.ReturnStatus == ReturnStatus.Successful)
                            CatalogOrder.InitialAccessCode = orderInfoForRetry.InitialAccessCode;
                        else
                        {
                            DependencyService.Get<IToast>().Show("Unable to update order. Please try again");
                            return;
                        }
                    }
                    else
                    {
                        var orderInfoForReorder = await UpdateOrderStatusBeforePGForRetryOrder();
                        if(orderInfoForReorder.ReturnStatus == ReturnStatus.Successful)
                            CatalogOrder.InitialAccessCode = orderInfoForReorder.InitialAccessCode;
                        else
                        {
                            DependencyService.Get<IToast>().Show("Unable to update order. Please try again");
                            return;
                        }
                    }
                }
                else
                {
                    // With no order yet, a cart is preferred over a cart group id. If neither is
                    // present, CatalogOrder stays null and the check below ends the tap quietly.
                    if (CatalogShoppingCart != null)
                    {
                        obOrder x = await CreateOrderInDB(CatalogShoppingCart, null);
                        CatalogOrder = x;
                    }
                    else if(ShoppingCartGroupId!=null && ShoppingCartGroupId!="")
                    {
                        obOrder x = await CreateOrderInDB(null, ShoppingCartGroupId);
                        CatalogOrder = x;
                    }
                }

                if (CatalogOrder == null)
                {
                    return;
                }

                // The payment date is reset to DateTime.MinValue before the order goes to a
                // gateway.
                CatalogOrder.PaymentDate = DateTime.MinValue;

                // These six modes all go through RazorPay. The check also accepts DebitCard and
                // InstaBlazeEMI, which the PayModes list does not offer.
                if (_obPayMode.PaymentMode == PaymentMode.CreditCard ||
                    _obPayMode.PaymentMode == PaymentMode.DebitCard ||
                    _obPayMode.PaymentMode == PaymentMode.InstaBlazeEMI ||
                    _obPayMode.PaymentMode == PaymentMode.NetBanking ||
                    _obPayMode.PaymentMode == PaymentMode.Wallet ||
                    _obPayMode.PaymentMode == PaymentMode.UPI)
                {

                    // An existing RazorPay entry is reused, so repeated taps on the same order do
                    // not add duplicates. A new entry carries the INR amount, and Convert.ToInt64
                    // requires a numeric order Id: "42" becomes 42, while a non-numeric Id throws
                    // into the catch and the toast.
                    obPaymentGatewayData _obPaymentGatewayData = CatalogOrder.PaymentGatewayDataList.FirstOrDefault(i => i.PaymentGateway == PaymentGateway.RazorPay);
                    if (_obPaymentGatewayData == null)
                    {
                        _obPaymentGatewayData = new obPaymentGatewayData();
                        _obPaymentGatewayData.PaymentGateway = PaymentGateway.RazorPay;
                        _obPaymentGatewayData.CurrencyToPG = Convert.ToString(Models.Currency.INR);
                        _obPaymentGatewayData.AmountToPG = CatalogOrder.PaymentProcessedINR;
                        _obPaymentGatewayData.OrderId = Convert.ToInt64(CatalogOrder.Id);
                        _obPaymentGatewayData.OrderIdToPG = CatalogOrder.OrderIdLong;
                        _obPaymentGatewayData.SiteId = App.SiteId;
                        CatalogOrder.PaymentGatewayDataList.Add(_obPaymentGatewayData);
                    }

                    // A token is requested only when the entry has none. It is copied from the
                    // RazorPay entry in the service response; if the response has no such entry,
                    // the null dereference lands in the catch.
                    if (_obPaymentGatewayData.TokenId == null || _obPaymentGatewayData.TokenId == "")
                    {
                        CatalogOrder.PaymentGateway = PaymentGateway.RazorPay;
                        obOrder res = await _DataService.GetOrderTokenFromPG(CatalogOrder);
                        obPaymentGatewayData _obPaymentGatewayDataReturned = res.PaymentGatewayDataList.FirstOrDefault(i => i.PaymentGateway == PaymentGateway.RazorPay);

                        CatalogOrder.PaymentGatewayDataList.FirstOrDefault(i => i.PaymentGateway == PaymentGateway.RazorPay).TokenId = _obPaymentGatewayDataReturned.TokenId;
                        string s = CatalogOrder.PaymentGatewayDataList.FirstOrDefault(i => i.PaymentGateway == PaymentGateway.RazorPay).TokenId;
                        _obPaymentGatewayData.TokenId = _obPaymentGatewayDataReturned.TokenId;
                    }

                    // The activity launches only once a token exists. The two AppObject flags are
                    // set after the launch call returns, and the after-payment handler navigates
                    // or shows toasts only when IAmBackFromPGWoActivityDestroy is true.
                    if (_obPaymentGatewayData.TokenId != null && _obPaymentGatewayData.TokenId != "")
                    {
                        await LaunchRazorPayActivityInAndroid();
                        AppObject.IAmGoingToPG = true;
                        AppObject.IAmBackFromPGWoActivityDestroy = false;
                    }
                }

                if (_obPayMode.PaymentMode == PaymentMode.PayPal)
                {
                    // RedirectToPG is async void and is not awaited, so the finally block can
                    // reset IsBusy before the browser page has been pushed.
                    RedirectToPG(CatalogOrder);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                DependencyService.Get<IToast>().Show("Unable to start payment. Please try again");
                return;
            }
            finally
            {
                IsBusy = false;
                OnPaymentModeClickCommand.ChangeCanExecute();
            }

          
        }
        /// <summary>
        /// Serializes CatalogOrder to JSON and passes it, with the member's email and contact, to
        /// the platform activity launcher. Contact is the first phone's country code followed by
        /// its number when both are non-empty: code "44" and number "1234" give "441234". Otherwise
        /// it is "". A phone with a null Country throws here.
        /// </summary>
        private async Task LaunchRazorPayActivityInAndroid()
        {
            obOrder obj = new obOrder();
            string res = JsonConvert.SerializeObject(CatalogOrder);
            var member = App.member.EmailAddress;
            string contact = "";
            if (App.member.Phones != null && App.member.Phones.Count > 0)
            {
                if (App.member.Phones[0].Country.Code == "" || App.member.Phones[0].PhoneNoWoC == "")
                {
                    contact = "";
                }
                else
                {
                    contact = App.member.Phones[0].Country.Code + App.member.Phones[0].PhoneNoWoC;
                }
            }

            // Reading PaymentResultListener attaches this instance to the response event. Doing it
            // before the launch means the gateway's answer reaches this view model.
            PaymentResultListener.start();
            DependencyService.Get<ILaunchActivity>().LaunchActivityInAndroid(MyModels.LaunchActivityEnum.Razorpay,res, member, contact);
        }
        Command updateOrderStatusAndClientAccountAfterPGCommand;
        /// <summary>
        /// Built lazily as a Command&lt;object&gt;; the handler casts the parameter to obOrder.
        /// </summary>
        public Command UpdateOrderStatusAndClientAccountAfterPGCommand => updateOrderStatusAndClientAccountAfterPGCommand ?? (updateOrderStatusAndClientAccountAfterPGCommand = new Command<object>(ExecuteUpdateOrderStatusAndClientAccountAfterPGCommand));

        /// <summary>
        /// Sends the gateway outcome to the service, then reads the returned entry for the gateway
        /// named on the order. If the call succeeds or returns WarningObjectStatus, Received opens
        /// the success page and NotReceived shows a toast, both only when the app is flagged as
        /// back from the gateway. Other statuses do nothing. If no entry matches, the null
        /// dereference lands in the catch, which shows a toast and, under the same flag, opens the
        /// pending/failed page.
        /// </summary>
        async void ExecuteUpdateOrderStatusAndClientAccountAfterPGCommand(object _obOrder)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            UpdateOrderStatusAndClientAccountAfterPGCommand.ChangeCanExecute();
            var orderToBeSaved = (obOrder)_obOrder;

            try
            {
                obOrder objReturned = await _DataService.UpdateOrderStatusAndClientAccountAfterPG((obOrder)_obOrder);
                if(objReturned.ReturnStatus == ReturnStatus.Successful || objReturned.ReturnStatus == ReturnStatus.WarningObjectStatus)
                {
                    obPaymentGatewayData ob = objReturned.PaymentGatewayDataList.FirstOrDefault(i => i.PaymentGateway == orderToBeSaved.PaymentGateway);
                    if (ob.PaymentStatus == PaymentStatus.Received)
                    {
                        if (AppObject.IAmBackFromPGWoActivityDestroy)
                        {
                            this.RedirectToOrderDetailsSuccessfulPage(orderToBeSaved);
                        }
                    }
                    else if(ob.PaymentStatus == PaymentStatus.NotReceived)
                    {
                            if (AppObject.IAmBackFromPGWoActivityDestroy)
                            {
                                DependencyService.Get<IToast>().Show("Payment unsuccessful");
                            }
                        
                    }
                }        
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                DependencyService.Get<IToast>().Show("Unable to update order status");
                if (AppObject.IAmBackFromPGWoActivityDestroy)
                    this.RedirectToOrderDetailsPendingFailedPage(orderToBeSaved);
                return;
            }
            finally
            {
                IsBusy = false;
                UpdateOrderStatusAndClientAccountAfterPGCommand.ChangeCanExecute();
            }
        }

        public async Task UpdateOrderStatusAndClientAccountAfterPG(object obj)
        {
            // Execute starts the async void handler and returns at once, so the returned task
            // completes without waiting for the update.
            UpdateOrderStatusAndClientAccountAfterPGCommand.Execute(obj);
        }

        /// <summary>
        /// Handler attached to OnPaymentResponseFromPG by the PaymentResultListener getter. It goes
        /// through the command, so a response that arrives while IsBusy is true is dropped.
        /// </summary>
        private async void SendPaymentResponseToPCL(object sender,obOrder obj)
        {
            UpdateOrderStatusAndClientAccountAfterPGCommand.Execute(obj);
        }
    }
}
