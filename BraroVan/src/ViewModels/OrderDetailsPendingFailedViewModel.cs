/*
 * Shows an order whose payment did not succeed and lets the member pay it again or settle it from
 * the wallet balance. A constructor loads the order, and on success a chain of commands runs in
 * order: the order is read, then the client balance with exchange rates, then the order items, and
 * finally the visibility flags are set. Each step starts the next only after clearing IsBusy,
 * because every command returns at once while that shared flag is set. If the order turns out to
 * be paid, control goes to the successful-order page instead. Payment moves to the pay-mode page,
 * either with a fresh copy of the order or with the current one.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using BraroVan.Models;
using System.Collections.ObjectModel;
using MzNotificationsModels;
using obOrder = BraroVan.Models.obOrder;
using BraroVan.Statics;
using BraroVan.Pages;
using BraroVan.Helpers;
using BraroVan.Pages.Billing;
using BraroVan.ViewModels.Base;
using BraroVan.classes;
using BraroVan.MyModels;

namespace BraroVan.ViewModels
{
    public class OrderDetailsPendingFailedViewModel : BaseViewModel
    {
        #region Declarations

        readonly Services.IDataService _DataService;
        obOrder catalogOrder;
        ObservableCollection<obShoppingCart> orderItems;
        BillingAccountInfo catalogClientBillingAccountInfo;

        /// <summary>
        /// Set only when the order holds a single item with ItemId "1" of type AddFunds;
        /// HandleVisibility then hides the existing-balance row.
        /// </summary>
        bool isOrderItemsContainOnlyAddFunds = false;

        /// <summary>
        /// Amount still to collect through the payment gateway, in INR and USD. It is the full
        /// order value for add-funds orders and otherwise the order value minus the client balance,
        /// so it can be zero or negative.
        /// </summary>
        decimal fundsToProcessViaPGINR;
        decimal fundsToProcessViaPGUSD;

        bool isSubTotalOrderItemsVisible = false;
        bool isShippingChargesVisible = false;
        bool isGrandTotalVisible = false;
        bool isExistingBalanceVisible = false;
        bool isFundsToProcessViaPGVisible = false;
        bool isAllocateButtonVisible = false;
        bool isProceedToPayViaPGButtonVisible;
        /// <summary>
        /// Set when the client balance covers the whole order; it is never cleared once set to
        /// true.
        /// </summary>
        bool allocateFundsCase = false;

        /// <summary>
        /// Read by ExecuteReadOrderCommand when the order is still unpaid, to trim the navigation
        /// stack before the balance is loaded.
        /// </summary>
        public bool RemovePagesBelowTop = false;
        public bool RemoveOrderDetailsSuccessfulPage = false;

        /// <summary>
        /// Member whose order, balance and items are read and whose wallet is debited. It is the
        /// logged-in member, except in the admin build when target member details carry a non-empty
        /// member Id.
        /// </summary>
        string memberId;
        int heightListView = 0;

        bool isShippingChargesINRMoreThanZero = false;

        bool isComingFromPayGate = false;
        bool isPassValueToBasePageButtonVisible;

        public string Name => "Add Funds Item";

        public EventAggregator eventAggregator = null;
        public BaseViewModel ParentViewModel = null;

        public obOrder CatalogOrder
        {
            get { return catalogOrder; }
            set { catalogOrder = value; OnPropertyChanged(nameof(CatalogOrder)); }
        }

        public ObservableCollection<obShoppingCart> OrderItems
        {
            get { return orderItems; }
            set { orderItems = value; OnPropertyChanged(nameof(OrderItems)); }
        }

        public BillingAccountInfo CatalogClientBillingAccountInfo
        {
            get { return catalogClientBillingAccountInfo; }
            set { catalogClientBillingAccountInfo = value; OnPropertyChanged(nameof(CatalogClientBillingAccountInfo)); }
        }

        public bool IsOrderItemsContainOnlyAddFunds
        {
            get { return isOrderItemsContainOnlyAddFunds; }
            set { isOrderItemsContainOnlyAddFunds = value; OnPropertyChanged(nameof(IsOrderItemsContainOnlyAddFunds)); }
        }

        public decimal FundsToProcessViaPGINR
        {
            get { return fundsToProcessViaPGINR; }
            set { fundsToProcessViaPGINR = value; OnPropertyChanged(nameof(FundsToProcessViaPGINR)); }
        }

        public decimal FundsToProcessViaPGUSD
        {
            get { return fundsToProcessViaPGUSD; }
            set { fundsToProcessViaPGUSD = value; OnPropertyChanged(nameof(FundsToProcessViaPGUSD)); }
        }

        public bool IsSubTotalOrderItemsVisible
        {
            get => isSubTotalOrderItemsVisible;
            set { isSubTotalOrderItemsVisible = value; OnPropertyChanged(nameof(IsSubTotalOrderItemsVisible)); }
        }

        public bool IsShippingChargesVisible
        {
            get => isShippingChargesVisible;
            set { isShippingChargesVisible = value; OnPropertyChanged(nameof(IsShippingChargesVisible)); }
        }

        public bool IsGrandTotalVisible
        {
            get => isGrandTotalVisible;
            set { isGrandTotalVisible = value; OnPropertyChanged(nameof(IsGrandTotalVisible)); }
        }

        public bool IsExistingBalanceVisible
        {
            get => isExistingBalanceVisible;
            set { isExistingBalanceVisible = value; OnPropertyChanged(nameof(IsExistingBalanceVisible)); }
        }

        public bool IsFundsToProcessViaPGVisible
        {
            get => isFundsToProcessViaPGVisible;
            set { isFundsToProcessViaPGVisible = value; OnPropertyChanged(nameof(IsFundsToProcessViaPGVisible)); }
        }

        public bool IsAllocateButtonVisible
        {
            get => isAllocateButtonVisible;
            set { isAllocateButtonVisible = value; OnPropertyChanged(nameof(IsAllocateButtonVisible)); }
        }

        public bool IsProceedToPayViaPGButtonVisible
        {
            get => isProceedToPayViaPGButtonVisible;
            set { isProceedToPayViaPGButtonVisible = value; OnPropertyChanged(nameof(IsProceedToPayViaPGButtonVisible)); }
        }

        public bool AllocateFundsCase
        {
            get => allocateFundsCase;
            set { allocateFundsCase = value; OnPropertyChanged(nameof(AllocateFundsCase)); }
        }


        /// <summary>
        /// The setter raises no change notification, so ExecuteReadOrderItemsCommand raises it by
        /// hand after it computes the height.
        /// </summary>
        public int HeightListView
        {
            get { return heightListView; }
            set { heightListView = value; }
        }


        /// <summary>
        /// Computed from the order each time it is read, so CatalogOrder must be set before
        /// anything binds to it.
        /// </summary>
        public bool IsShippingChargesINRMoreThanZero
        {
            get
            {
                if (CatalogOrder.ShippingChargesINR > 0)
                    return true;
                else
                    return false;
            }
        }

        public bool IsComingFromPayGate
        {
            get => isComingFromPayGate;
            set { isComingFromPayGate = value; OnPropertyChanged(nameof(IsComingFromPayGate)); }
        }

        public bool IsPassValueToBasePageButtonVisible
        {
            get => isPassValueToBasePageButtonVisible;
            set { isPassValueToBasePageButtonVisible = value; OnPropertyChanged(nameof(IsPassValueToBasePageButtonVisible)); }
        }

        #endregion


        #region Constructors

        /// <summary>
        /// Navigation-aware overload; it is the only one that takes
        /// RemoveOrderDetailsSuccessfulPage, which is false in the other two. The target member and
        /// notification type are accepted but not stored.
        /// </summary>
        public OrderDetailsPendingFailedViewModel(Xamarin.Forms.INavigation navigation, obOrder _Order, bool _RemovePagesBelowTop, bool _RemoveOrderDetailsSuccessfulPage, bool _isComingFromPayGate, Member _targetMember, MzNotificationsModels.obEmailNotificationType _targetEmailNotificationType = null)
            : base(navigation, null)
        {
            Navigation = navigation;
            Title = "Payment Unsuccessful";

            _DataService = new Services.DataService();

            this.IsComingFromPayGate = _isComingFromPayGate;
            this.memberId = App.member.Id;
            this.RemovePagesBelowTop = _RemovePagesBelowTop;
            this.RemoveOrderDetailsSuccessfulPage = _RemoveOrderDetailsSuccessfulPage;

            if (_Order != null)
            {
                this.CatalogOrder = _Order;
            }

            // Starts the load chain at once. ReadOrder uses CatalogOrder.Id, so when no order is
            // passed the read throws and the "Unable to read the order" alert is shown.
            ReadOrderCommand.Execute(null);

        }

        /// <summary>
        /// Always reads for the logged-in member and leaves Navigation null.
        /// </summary>
        public OrderDetailsPendingFailedViewModel(obOrder _Order, bool _isComingFromPayGate, Member _targetMember, bool _RemovePagesBelowTop = false, MzNotificationsModels.obEmailNotificationType _targetEmailNotificationType = null)
            : base(null, null)
        {
            Title = "Payment Unsuccessful";

            this.IsComingFromPayGate = _isComingFromPayGate;

            _DataService = new Services.DataService();

            this.memberId = App.member.Id;

            if (_Order != null)
            {
                this.CatalogOrder = _Order;
            }

            this.RemovePagesBelowTop = _RemovePagesBelowTop;

            ReadOrderCommand.Execute(null);

        }

        /// <summary>
        /// The only overload that takes a parent view model, which turns on the pass-value button,
        /// and target member details, which can switch memberId in the admin build.
        /// </summary>
        public OrderDetailsPendingFailedViewModel(obOrder _Order, bool _isComingFromPayGate = false
           , bool _RemovePagesBelowTop = false, obTargetMemberDetails _obTargetMemberDetails = null, BaseViewModel _parentViewModel = null)
            : base(null, null)
        {
            Title = "Payment Unsuccessful";

            this.IsComingFromPayGate = _isComingFromPayGate;

            _DataService = new Services.DataService();

            if (_parentViewModel != null)
            {
                this.ParentViewModel = _parentViewModel;
                this.IsPassValueToBasePageButtonVisible = true;
            }
            else
                this.ParentViewModel = null;

            // In the admin build, a target member with a non-empty Id takes the place of the
            // logged-in member. A PaymentManualRetry notification type also shows the button that
            // leads to AddEmailNotificationForSendingCommand.
            if (AppObject.IsAppForAdmin == true)
            {
                if (_obTargetMemberDetails != null)
                {
                    this.CatalogTargetMemberDetails = _obTargetMemberDetails;
                }

                if (CatalogTargetMemberDetails.TargetMember != null && CatalogTargetMemberDetails.TargetMember.Id != "")
                {
                    this.memberId = CatalogTargetMemberDetails.TargetMember.Id;

                    if (CatalogTargetMemberDetails.TargetEmailNotificationType != null)
                    {
                        if (CatalogTargetMemberDetails.TargetEmailNotificationType.EmailNotificationType == MzNotificationsModels.EmailNotificationType.PaymentManualRetry)
                        {
                            this.IsRedirectToAddEmailNotificationBtnVisible = true;
                        } // if (CatalogTargetMemberDetails.TargetEmailNotificationType.EmailNotificationType == MzNotificationsModels.EmailNotificationType.PaymentManualRetry)
                    } // if (CatalogTargetMemberDetails.TargetEmailNotificationType != null)
                }
                else
                {
                    this.memberId = App.member.Id;
                }
            }
            else
                this.memberId = App.member.Id;


            if (_Order != null)
            {
                this.CatalogOrder = _Order;
            }

            this.RemovePagesBelowTop = _RemovePagesBelowTop;

            ReadOrderCommand.Execute(null);
        }

        #endregion


        #region GetClientCurrentBalanceWithExRatesCommand

        Command getClientCurrentBalanceWithExRatesCommand;
        public Command GetClientCurrentBalanceWithExRatesCommand => getClientCurrentBalanceWithExRatesCommand ??
            (getClientCurrentBalanceWithExRatesCommand = new Command(ExecuteGetClientCurrentBalanceWithExRatesCommand));

        /// <summary>
        /// Second step of the load chain. The fetched INR balance, USD rate and dollar load are
        /// copied into the shared App.appObject, and the USD balance is then derived from the INR
        /// one.
        /// </summary>
        async void ExecuteGetClientCurrentBalanceWithExRatesCommand()
        {
            bool IsClientBalanceFetched = false;

            if (IsBusy)
                return;

            IsBusy = true;

            GetClientCurrentBalanceWithExRatesCommand.ChangeCanExecute();

            try
            {
                BillingAccountInfo obClientBalanceWithExRates = new BillingAccountInfo();

                // Any failure here is swallowed without an alert, so IsClientBalanceFetched stays
                // false and the order items are never loaded.
                obClientBalanceWithExRates = await _DataService.ReadClientCurrentBalanceWithExRates(memberId);

                App.appObject.ClientBalanceINR = obClientBalanceWithExRates.ClientBalanceINR;
                App.appObject.ExchangeRateUSDToINRSingle = obClientBalanceWithExRates.ExchangeRateUSDToINR;
                App.appObject.DollarLoad = obClientBalanceWithExRates.DollarLoad;

                ExpertFunctions ExFunctions = new ExpertFunctions();

                decimal ExchangeRateUSDToINR = App.appObject.ExchangeRateUSDToINRSingle;
                decimal DollarLoad = App.appObject.DollarLoad;

                // The USD balance is not taken from the service: ReturnExpertDisplayPriceUSD
                // converts the INR balance using the rate and dollar load just stored.
                obClientBalanceWithExRates.ClientBalanceUSD = ExFunctions.ReturnExpertDisplayPriceUSD(obClientBalanceWithExRates.ClientBalanceINR, ExchangeRateUSDToINR, DollarLoad, "INR");

                IsClientBalanceFetched = true;
                this.CatalogClientBillingAccountInfo = obClientBalanceWithExRates;

            }
            catch (Exception)
            {
            }

            // IsBusy must be cleared before ReadOrderItemsCommand runs, or its IsBusy guard would
            // return at once and nothing would load.
            IsBusy = false;

            GetClientCurrentBalanceWithExRatesCommand.ChangeCanExecute();

            if (IsClientBalanceFetched)
            {

                // Items are loaded only after the balance, because the amount left to pay is
                // computed from CatalogClientBillingAccountInfo.
                ReadOrderItemsCommand.Execute(null);
            }

        }

        #endregion


        #region ReadOrderCommand

        Command readOrderCommand;
        public Command ReadOrderCommand => readOrderCommand ??
            (readOrderCommand = new Command(ExecuteReadOrderCommand));

        /// <summary>
        /// First step of the load chain. It replaces the order passed in with the server's copy, so
        /// later steps see its current payment status and values.
        /// </summary>
        async void ExecuteReadOrderCommand()
        {
            bool IsOrderFetched = false;
            if (IsBusy)
                return;

            IsBusy = true;

            ReadOrderCommand.ChangeCanExecute();


            try
            {
                obOrder obOrder = new obOrder();
                obOrder = await _DataService.ReadOrder(memberId, CatalogOrder.Id);

                this.CatalogOrder = obOrder;

                IsOrderFetched = true;

            }
            catch (Exception ex)
            {
                // A failed read shows an alert and ends the chain here; no balance, items or
                // visibility flags are loaded.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Order Status", "Unable to read the order: " + ex.Message, "OK");
            }

            IsBusy = false;

            ReadOrderCommand.ChangeCanExecute();

            if (IsOrderFetched)
            {
                // These three statuses count as settled, so the successful-order page opens and
                // asks for this page to be removed.
                if (CatalogOrder.PaymentStatus == PaymentStatus.PaymentAccepted
                    || CatalogOrder.PaymentStatus == PaymentStatus.OverdueReadingOrder
                    || CatalogOrder.PaymentStatus == PaymentStatus.Offline
                    )
                {
                    RedirectToOrderDetailsSuccessfulPage(true);
                }
                else
                {
                    // The navigation stack is trimmed before the balance is requested, and only on
                    // the unpaid path.
                    if (RemovePagesBelowTop)
                    {
                        await ((RootPage)Application.Current.MainPage).RemovePagesBelowTop();
                    }

                    if (RemoveOrderDetailsSuccessfulPage)
                    {
                        await ((RootPage)Application.Current.MainPage).RemoveOrderDetailsSuccessfulPagesIfExist();
                    }

                    // Runs after IsBusy is cleared, because the balance command shares the same
                    // guard.
                    GetClientCurrentBalanceWithExRatesCommand.Execute(null);
                }
            }
        }


        #endregion


        #region ReadOrderItemsCommand

        Command readOrderItemsCommand;
        public Command ReadOrderItemsCommand => readOrderItemsCommand ??
           (readOrderItemsCommand = new Command(ExecuteReadOrderItemsCommand));

        /// <summary>
        /// Third step of the load chain. It decides how much is left to pay through the gateway and
        /// whether the wallet already covers the order, then sizes the item list.
        /// </summary>
        async void ExecuteReadOrderItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            ReadOrderItemsCommand.ChangeCanExecute();

            try
            {
                IEnumerable<obShoppingCart> obOrderItems = await _DataService.ReadOrderItems(memberId, CatalogOrder.Id);

                this.OrderItems = new ObservableCollection<obShoppingCart>(obOrderItems);


                // A single item with ItemId "1" and type AddFunds is a wallet top-up, so its full
                // value goes to the gateway and the existing balance is not subtracted.
                if (OrderItems.Count == 1)
                {
                    obShoppingCart oShoppingCart = OrderItems[0];

                    if (oShoppingCart.ItemId == "1")
                    {
                        if (oShoppingCart.ItemIdType == ShoppingCartItemIdType.AddFunds)
                        {
                            this.IsOrderItemsContainOnlyAddFunds = true;

                            FundsToProcessViaPGINR = CatalogOrder.OrderValueINR;
                            FundsToProcessViaPGUSD = CatalogOrder.OrderValueUSD;
                        }
                        else
                        {
                            // Example: an order of 1500 INR against a balance of 2000 INR gives
                            // -500. The value is at most zero and 1500 ≤ 2000, so
                            // AllocateFundsCase is set unless -500 equals PaymentProcessedINR.
                            FundsToProcessViaPGINR = CatalogOrder.OrderValueINR - CatalogClientBillingAccountInfo.ClientBalanceINR;
                            FundsToProcessViaPGUSD = CatalogOrder.OrderValueUSD - CatalogClientBillingAccountInfo.ClientBalanceUSD;

                            // For a single item, allocation is offered only when the remaining
                            // amount differs from what the order already sent to the gateway.
                            if (FundsToProcessViaPGINR != CatalogOrder.PaymentProcessedINR)
                            {
                                if (FundsToProcessViaPGINR <= 0 && (CatalogOrder.OrderValueINR <= CatalogClientBillingAccountInfo.ClientBalanceINR))
                                {
                                    this.AllocateFundsCase = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        FundsToProcessViaPGINR = CatalogOrder.OrderValueINR - CatalogClientBillingAccountInfo.ClientBalanceINR;
                        FundsToProcessViaPGUSD = CatalogOrder.OrderValueUSD - CatalogClientBillingAccountInfo.ClientBalanceUSD;

                        if (FundsToProcessViaPGINR != CatalogOrder.PaymentProcessedINR)
                        {
                            if (FundsToProcessViaPGINR <= 0 && (CatalogOrder.OrderValueINR <= CatalogClientBillingAccountInfo.ClientBalanceINR))
                            {
                                this.AllocateFundsCase = true;
                            }
                        }
                    }
                }

                // With several items, the PaymentProcessedINR comparison is skipped, so a balance
                // that covers the order always sets AllocateFundsCase.
                if (OrderItems.Count > 1)
                {
                    FundsToProcessViaPGINR = CatalogOrder.OrderValueINR - CatalogClientBillingAccountInfo.ClientBalanceINR;
                    FundsToProcessViaPGUSD = CatalogOrder.OrderValueUSD - CatalogClientBillingAccountInfo.ClientBalanceUSD;

                    if (FundsToProcessViaPGINR <= 0 && (CatalogOrder.OrderValueINR <= CatalogClientBillingAccountInfo.ClientBalanceINR))
                    {
                        this.AllocateFundsCase = true;
                    }
                }


                int i = 0;

                foreach (obShoppingCart obRow in OrderItems)
                {
                    if (obRow.IsReadingDetailsLinkVisible)
                    {
                        i = i + 1;
                    }
                }


                // Each row takes 50 plus 10 spacing, and each row that shows a reading-details
                // link takes 30 more. For example, 3 rows with 1 link give 150 + 30 + 30 = 210.
                HeightListView = (OrderItems.Count * 50) + (OrderItems.Count * 10) + (i * 30);

                OnPropertyChanged(nameof(HeightListView));

            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Order Status", "Unable to read the order items: " + ex.Message, "OK");
            }
            finally
            {
                // Runs in finally, so the flags are set even when reading the items failed, using
                // whatever order and balance are loaded.
                HandleVisibility();
            }

            IsBusy = false;

            ReadOrderItemsCommand.ChangeCanExecute();
        }

        /// <summary>
        /// Turns the loaded order and balance into row visibility. It reads CatalogOrder and,
        /// unless the order only adds funds, CatalogClientBillingAccountInfo, so both must be
        /// loaded first.
        /// </summary>
        async void HandleVisibility()
        {

            // The grand total is shown in both branches; the subtotal and shipping rows appear
            // only when shipping is charged.
            if (CatalogOrder.ShippingChargesINR > 0)
            {
                this.IsSubTotalOrderItemsVisible = true;
                this.IsShippingChargesVisible = true;
                this.IsGrandTotalVisible = true;
            }
            else
            {
                this.IsSubTotalOrderItemsVisible = false;
                this.IsShippingChargesVisible = false;
                this.IsGrandTotalVisible = true;
            }

            // A pure add-funds order hides the balance row; otherwise the row shows only when the
            // INR balance is positive.
            if (IsOrderItemsContainOnlyAddFunds)
            {
                this.IsExistingBalanceVisible = false;
            }
            else
            {
                if (CatalogClientBillingAccountInfo.ClientBalanceINR > 0)
                {
                    this.IsExistingBalanceVisible = true;
                }
                else
                {
                    this.IsExistingBalanceVisible = false;
                }

            }

            // Both branches act the same way: the gateway-amount row is turned on when the balance
            // row is shown, and nothing here turns it off.
            if (IsComingFromPayGate)
            {
                if (IsExistingBalanceVisible)
                {
                    this.IsFundsToProcessViaPGVisible = true;
                }
            }
            else
            {
                if (IsExistingBalanceVisible)
                {
                    this.IsFundsToProcessViaPGVisible = true;
                }
            }

        }

        /// <summary>
        /// Opens the successful-order page, passing on this page's stack-trimming and pay-gate
        /// flags and the target member, if any. Every caller here passes true so the new page
        /// removes this one.
        /// </summary>
        async void RedirectToOrderDetailsSuccessfulPage(bool _RemoveOrderDetailsPendingFailedPage)
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new OrderDetailsSuccessfulPage
            {
                BindingContext = new OrderDetailsSuccessfulViewModel(this.Navigation, CatalogOrder, this.RemovePagesBelowTop
                , _RemoveOrderDetailsPendingFailedPage, this.IsComingFromPayGate, this.CatalogTargetMemberDetails?.TargetMember, null)
                {
                    Navigation = this.Navigation
                }
            });
        }

        #endregion


        #region ProceedToPayModeCommand

        Command proceedToPayModeCommand;
        public Command ProceedToPayModeCommand => proceedToPayModeCommand ??
            (proceedToPayModeCommand = new Command<object>(ExecuteProceedToPayModeCommand));

        /// <summary>
        /// Retries payment on a new order rather than the failed one. A copy of the order is saved
        /// as pending, with the gateway amounts computed earlier, and the pay-mode page opens with
        /// that copy.
        /// </summary>
        async void ExecuteProceedToPayModeCommand(object parameter)
        {
            bool IsOrderAddedFromExistingOrder = false;

            if (IsBusy)
                return;

            IsBusy = true;

            ProceedToPayModeCommand.ChangeCanExecute();

            try
            {
                obOrder NewOrder = new obOrder();
                // A JSON round trip makes an independent copy, so CatalogOrder stays unchanged if
                // saving the new order fails.
                NewOrder = Newtonsoft.Json.JsonConvert.DeserializeObject<obOrder>(Newtonsoft.Json.JsonConvert.SerializeObject(this.CatalogOrder));
                NewOrder.PaymentStatus = PaymentStatus.PaymentPending;
                NewOrder.OrderStatus = OrderStatus.IncompletePendingPayment;
                NewOrder.PaymentProcessedINR = this.FundsToProcessViaPGINR;
                NewOrder.PaymentProcessedUSD = this.FundsToProcessViaPGUSD;

                obOrder obOrder = new obOrder();
                obOrder = await _DataService.AddOrderFromExistingOrder(NewOrder);

                // Only the Id, the long order number and the access code come from the server's
                // new order; every other field keeps the copied values.
                NewOrder.Id = obOrder.Id;
                NewOrder.OrderIdLong = obOrder.OrderIdLong;
                NewOrder.InitialAccessCode = obOrder.InitialAccessCode;

                // CatalogOrder points to the new order only after a successful save, so
                // RedirectToPayModePage pays the new order and not the failed one.
                CatalogOrder = NewOrder;
                IsOrderAddedFromExistingOrder = true;

            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Order Status", "Unable to place the order again: " + ex.Message, "OK");
            }

            IsBusy = false;

            ProceedToPayModeCommand.ChangeCanExecute();

            if (IsOrderAddedFromExistingOrder)
            {
                RedirectToPayModePage();
            }
        }

        #endregion


        #region RetryToPayCommand

        Command retryToPayCommand;
        public Command RetryToPayCommand => retryToPayCommand ??
            (retryToPayCommand = new Command<object>(ExecuteRetryToPayCommand));

        /// <summary>
        /// Unlike ProceedToPayModeCommand, this opens the pay-mode page for the current
        /// CatalogOrder without creating a new order. Errors are swallowed without an alert.
        /// </summary>
        async void ExecuteRetryToPayCommand(object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            RetryToPayCommand.ChangeCanExecute();

            try
            {
                RedirectToPayModePage();
            }
            catch (Exception)
            {
            }

            IsBusy = false;

            RetryToPayCommand.ChangeCanExecute();
        }

        /// <summary>
        /// The navigation happens only when UseNewPayModePage is set; otherwise the method does
        /// nothing. The gateway amounts are passed as computed by ExecuteReadOrderItemsCommand.
        /// </summary>
        async void RedirectToPayModePage()
        {

            if (AppObject.UseNewPayModePage)
            {
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PayModeV1Page
                {
                    BindingContext = new PayModeV1ViewModel(null, null, CatalogOrder, FundsToProcessViaPGINR, FundsToProcessViaPGUSD, "")
                    {
                        Navigation = this.Navigation
                    }
                });
            }
        }

        #endregion


        #region AllocateFundsCommand

        Command allocateFundsCommand;
        public Command AllocateFundsCommand => allocateFundsCommand ??
            (allocateFundsCommand = new Command<object>(ExecuteAllocateFundsCommand));

        /// <summary>
        /// The wallet now covers the unpaid order: the order is booked against it and the wallet debited, as the
        /// checkout's "Pay from wallet" does; then the order's page opens.
        /// </summary>
        async void ExecuteAllocateFundsCommand(object parameter)
        {
            // Set only when all three server steps succeed; otherwise the user stays on this page
            // and, because the catch is empty, sees no message.
            bool IsFundsAllocated = false;

            if (IsBusy)
                return;

            IsBusy = true;

            AllocateFundsCommand.ChangeCanExecute();

            try
            {
                // objOrder is the same instance as CatalogOrder, so the payment mode and status
                // changes show on the bound order even if the server calls fail.
                obOrder objOrder = this.CatalogOrder;
                objOrder.PaymentModeId = "2";
                objOrder.PaymentStatus = PaymentStatus.InternalSettlementSuccess;
                objOrder.OrderStatus = OrderStatus.OrderBooked;

                // The steps run in order, each only if the one before succeeded: update the order
                // status, debit the wallet for the full order value, then mark the client account
                // as updated.
                if (await _DataService.UpdateOrderStatusOnFundsAllocation(objOrder))
                {
                    BillingAccount objBillingAccount = new BillingAccount();
                    // The member Id is sent as a number; an Id that is not numeric throws, and the
                    // empty catch absorbs it.
                    objBillingAccount.UserId = Convert.ToInt64(memberId);
                    objBillingAccount.DebitINR = objOrder.OrderValueINR;
                    objBillingAccount.DebitUSD = objOrder.OrderValueUSD;
                    objBillingAccount.DebitTypeId = DebitType.OrderPayment;
                    objBillingAccount.RefId = objOrder.Id;
                    objBillingAccount.RefTypeId = BillingRefType.Order;
                    var objInsertStatus = await _DataService.InsertClientAccountDebit(objBillingAccount);

                    // The order is flagged as having its client account updated only after the
                    // debit reports Success, so a failed debit leaves the flag unset on the
                    // server.
                    if (objInsertStatus.ReturnStatus == Models.ReturnStatus.Success)
                    {
                        await _DataService.UpdateOrderClientMISUpdatedStatus(new obOrder { Id = objOrder.Id, ClientAccountUpdated = true });
                        IsFundsAllocated = true;
                    }
                }
            }
            catch (Exception)
            {
            }

            IsBusy = false;

            AllocateFundsCommand.ChangeCanExecute();

            if (IsFundsAllocated)
            {
                RedirectToOrderDetailsSuccessfulPage(true);
            }
        }

        #endregion


        #region RedirectToReadingDetailsCommand

        Command redirectToReadingDetailsCommand;
        public Command RedirectToReadingDetailsCommand => redirectToReadingDetailsCommand ??
            (redirectToReadingDetailsCommand = new Command<obShoppingCart>(ExecuteRedirectToReadingDetailsCommand));

        /// <summary>
        /// Opens the reading details of the tapped item. Navigation errors are swallowed, and
        /// IsBusy is cleared afterwards either way.
        /// </summary>
        async void ExecuteRedirectToReadingDetailsCommand(obShoppingCart _OrderItem)
        {

            if (IsBusy)
                return;

            IsBusy = true;

            RedirectToReadingDetailsCommand.ChangeCanExecute();

            try
            {
                await RedirectToReadingDetails(_OrderItem);
            }
            catch (Exception)
            {

            }

            IsBusy = false;

            RedirectToReadingDetailsCommand.ChangeCanExecute();

        }

        /// <summary>
        /// Pushes onto the Detail stack of the main MasterDetailPage and hands the item and this
        /// page's Navigation to the new view model.
        /// </summary>
        async System.Threading.Tasks.Task RedirectToReadingDetails(obShoppingCart _OrderItem)
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new OrderReadingDetailsPage
            {
                BindingContext = new OrderReadingDetailsViewModel(this.Navigation, _OrderItem, null, false)
                {
                    Navigation = this.Navigation
                }
            });
        }

        #endregion


        #region AddEmailNotificationForSendingCommand

        Command addEmailNotificationForSendingCommand;
        public Command AddEmailNotificationForSendingCommand => addEmailNotificationForSendingCommand ??
            (addEmailNotificationForSendingCommand = new Command<obShoppingCart>(ExecuteAddEmailNotificationForSendingCommand));

        /// <summary>
        /// Builds a notification email record for the tapped item, addressed to the target member,
        /// with the type taken from the target member details. Any failure is caught without a
        /// message.
        /// </summary>
        async void ExecuteAddEmailNotificationForSendingCommand(obShoppingCart _OrderItem)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            AddEmailNotificationForSendingCommand.ChangeCanExecute();

            try
            {
                obNotificationEmail obAddedNotificationEmail = new obNotificationEmail();

                // The order's SiteId is converted to a byte and cast to Site; this and the Int64
                // conversions of the member and item Ids throw on values that cannot be converted,
                // and the catch absorbs them.
                obAddedNotificationEmail.Site = (Site)Convert.ToByte(CatalogOrder.SiteId);
                obAddedNotificationEmail.ToUserId = Convert.ToInt64(CatalogTargetMemberDetails.TargetMember.Id);
                obAddedNotificationEmail.RefId = Convert.ToInt64(_OrderItem.Id);
                obAddedNotificationEmail.RefType = NotificationRefType.OrderDetails;
                obAddedNotificationEmail.EmailNotificationType = CatalogTargetMemberDetails.TargetEmailNotificationType.EmailNotificationType;

                obEmailNotificationType obEmailNotificationType = new obEmailNotificationType();
                obEmailNotificationType.EmailNotificationType = obAddedNotificationEmail.EmailNotificationType;
            }
            catch (Exception)
            {
            }

            IsBusy = false;

            AddEmailNotificationForSendingCommand.ChangeCanExecute();
        }

        #endregion

    }
}
