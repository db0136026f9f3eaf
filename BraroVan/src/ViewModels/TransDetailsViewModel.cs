/*
 * Settles a purchase against the member's client account balance. The purchase comes from one of
 * four inputs: a catalog item, a single cart line, an existing order, or a checkout of the whole
 * cart. The constructor starts a chain of commands. It calls SyncClientAccountForAllTypes and then
 * fetches the balance with exchange figures. Next it either reloads the order and its lines, or
 * copies the cart into an intermediate group and reads it back, or goes straight to the amount
 * comparison. Each link runs only after the previous one succeeded and cleared the shared IsBusy
 * flag, which every command checks first. AfterClientBalanceGetsFetched compares the balance with
 * the order value and raises one of three case flags. AllocateFundsCommand then pays from the
 * balance, and ProceedToPayModeCommand opens the pay mode page with the shortfall.
 */
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Billing;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// Holds the inputs, computed amounts and case flags for one transaction. Each backing-field
    /// property raises OnPropertyChanged with its own name when set, and commands run one at a time
    /// behind IsBusy.
    /// </summary>
    public class TransDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Created in the constructor as a new DataService; every server read and write in this
        /// class goes through it.
        /// </summary>
        private readonly IDataService _DataService;
        private Item catalogItem;
        private obShoppingCart catalogShoppingCartItem;
        private obOrder catalogOrder;

        private ObservableCollection<obShoppingCart> orderItems;

        /// <summary>
        /// The FundsToAdd, FinalAmount and FundsToBeProcessed pairs always receive the same
        /// shortfall value, and they are set only in the two shortfall branches of
        /// AfterClientBalanceGetsFetched.
        /// </summary>
        private decimal fundsToAddINR;
        private decimal fundsToAddUSD;
        private decimal clientBalanceINR;
        private decimal clientBalanceUSD;

        private bool isClientBalanceVisible;

        private bool isLoadingDataOnLoad;
        /// <summary>
        /// Each AfterClientBalanceGetsFetched call sets exactly one of these three flags to true,
        /// and nothing in this class sets them back to false.
        /// </summary>
        private bool redirectToPayModeCase;
        private bool allocateFundsCase;
        private bool addFundsCase;

        private bool isLoadingMoreData;

        /// <summary>
        /// Set true by the constructor when the matching argument is passed; IsCheckoutInputParam
        /// is the one that selects the checkout path in the balance and amount logic.
        /// </summary>
        private bool isItemInputParam;
        private bool isShoppingCartItemInputParam;
        private bool isOrderInputParam;
        private bool isCheckoutInputParam;
        private bool isOrderItemsMoreThanOne;

        private decimal finalAmountINR;
        private decimal finalAmountUSD;

        /// <summary>
        /// Filled by ExecuteReadCartItemsIntermediateCommand with the cart lines copied under
        /// ShoppingCartGroupId; the count and the two offer-price sums are derived from it in the
        /// same step.
        /// </summary>
        private ObservableCollection<obShoppingCart> cartItemsIntermediate;
        private int cartItemsIntermediateCount;
        private decimal cartItemsIntermediateOfferPriceINR;
        private decimal cartItemsIntermediateOfferPriceUSD;
        /// <summary>
        /// Id returned by AddCartItemsInIntermediate on the checkout path; it stays null otherwise,
        /// which is why AllocateFunds passes an empty string in its place.
        /// </summary>
        private string shoppingCartGroupId;
        private int orderItemsCount;

        bool isScreenNameSupplierVisible;
        bool isRemoveItemInCartViewVisible;
        /// <summary>
        /// Copied from App.member.Id once in the constructor; the balance, order and
        /// intermediate-cart reads use this copy, while other calls read App.member.Id again.
        /// </summary>
        private string memberId;

        /// <summary>
        /// Shortfall amounts handed to PayModeV1ViewModel; they are left unchanged when the balance
        /// covers the order.
        /// </summary>
        private decimal FundsToBeProcessedINR;
        private decimal FundsToBeProcessedUSD;


        public EventAggregator eventAggregator;

        /// <summary>
        /// Constant label, the same for every input case.
        /// </summary>
        public string Name
        {
            get
            {
                return "Add Funds Item";
            }
        }

        /// <summary>
        /// Falls back to a fixed heading while the base title is null; the constructor also assigns
        /// the same text.
        /// </summary>
        public string Title { get => base.Title ?? "Transaction Details"; set => base.Title = value; }

        public Item CatalogItem
        {
            get { return catalogItem; }
            set
            {
                catalogItem = value;
                OnPropertyChanged("CatalogItem");
            }
        }

        public obShoppingCart CatalogShoppingCartItem
        {
            get { return catalogShoppingCartItem; }
            set
            {
                catalogShoppingCartItem = value;
                OnPropertyChanged("CatalogShoppingCartItem");
            }
        }

        public obOrder CatalogOrder
        {
            get { return catalogOrder; }
            set
            {
                catalogOrder = value;
                OnPropertyChanged("CatalogOrder");
            }
        }

        public ObservableCollection<obShoppingCart> OrderItems
        {
            get { return orderItems; }
            set
            {
                orderItems = value;
                OnPropertyChanged("OrderItems");
            }
        }

        public decimal FundsToAddINR
        {
            get { return fundsToAddINR; }
            set
            {
                fundsToAddINR = value;
                OnPropertyChanged("FundsToAddINR");
            }
        }

        public decimal FundsToAddUSD
        {
            get { return fundsToAddUSD; }
            set
            {
                fundsToAddUSD = value;
                OnPropertyChanged("FundsToAddUSD");
            }
        }

        public decimal ClientBalanceINR
        {
            get { return clientBalanceINR; }
            set
            {
                clientBalanceINR = value;
                OnPropertyChanged("ClientBalanceINR");
            }
        }

        public decimal ClientBalanceUSD
        {
            get { return clientBalanceUSD; }
            set
            {
                clientBalanceUSD = value;
                OnPropertyChanged("ClientBalanceUSD");
            }
        }

        public bool IsClientBalanceVisible
        {
            get { return isClientBalanceVisible; }
            set
            {
                isClientBalanceVisible = value;
                OnPropertyChanged("IsClientBalanceVisible");
            }
        }

        public bool IsLoadingDataOnLoad
        {
            get { return isLoadingDataOnLoad; }
            set
            {
                isLoadingDataOnLoad = value;
                OnPropertyChanged("IsLoadingDataOnLoad");
            }
        }

        public bool RedirectToPayModeCase
        {
            get { return redirectToPayModeCase; }
            set
            {
                redirectToPayModeCase = value;
                OnPropertyChanged("RedirectToPayModeCase");
            }
        }

        public bool AllocateFundsCase
        {
            get { return allocateFundsCase; }
            set
            {
                allocateFundsCase = value;
                OnPropertyChanged("AllocateFundsCase");
            }
        }

        public bool AddFundsCase
        {
            get { return addFundsCase; }
            set
            {
                addFundsCase = value;
                OnPropertyChanged("AddFundsCase");
            }
        }

        public bool IsLoadingMoreData
        {
            get { return isLoadingMoreData; }
            set
            {
                isLoadingMoreData = value;
                OnPropertyChanged("IsLoadingMoreData");
            }
        }

        public bool IsItemInputParam
        {
            get { return isItemInputParam; }
            set
            {
                isItemInputParam = value;
                OnPropertyChanged("IsItemInputParam");
            }
        }

        public bool IsShoppingCartItemInputParam
        {
            get { return isShoppingCartItemInputParam; }
            set
            {
                isShoppingCartItemInputParam = value;
                OnPropertyChanged("IsShoppingCartItemInputParam");
            }
        }

        public bool IsOrderInputParam
        {
            get { return isOrderInputParam; }
            set
            {
                isOrderInputParam = value;
                OnPropertyChanged("IsOrderInputParam");
            }
        }

        public bool IsCheckoutInputParam
        {
            get { return isCheckoutInputParam; }
            set
            {
                isCheckoutInputParam = value;
                OnPropertyChanged("IsCheckoutInputParam");
            }
        }

        public bool IsOrderItemsMoreThanOne
        {
            get { return isOrderItemsMoreThanOne; }
            set
            {
                isOrderItemsMoreThanOne = value;
                OnPropertyChanged("IsOrderItemsMoreThanOne");
            }
        }

        public decimal FinalAmountINR
        {
            get { return finalAmountINR; }
            set
            {
                finalAmountINR = value;
                OnPropertyChanged("FinalAmountINR");
            }
        }

        public decimal FinalAmountUSD
        {
            get { return finalAmountUSD; }
            set
            {
                finalAmountUSD = value;
                OnPropertyChanged("FinalAmountUSD");
            }
        }

        public ObservableCollection<obShoppingCart> CartItemsIntermediate
        {
            get { return cartItemsIntermediate; }
            set
            {
                cartItemsIntermediate = value;
                OnPropertyChanged("CartItemsIntermediate");
            }
        }

        public int CartItemsIntermediateCount
        {
            get { return cartItemsIntermediateCount; }
            set
            {
                cartItemsIntermediateCount = value;
                OnPropertyChanged("CartItemsIntermediateCount");
            }
        }

        public decimal CartItemsIntermediateOfferPriceINR
        {
            get { return cartItemsIntermediateOfferPriceINR; }
            set
            {
                cartItemsIntermediateOfferPriceINR = value;
                OnPropertyChanged("CartItemsIntermediateOfferPriceINR");
            }
        }

        public decimal CartItemsIntermediateOfferPriceUSD
        {
            get { return cartItemsIntermediateOfferPriceUSD; }
            set
            {
                cartItemsIntermediateOfferPriceUSD = value;
                OnPropertyChanged("CartItemsIntermediateOfferPriceUSD");
            }
        }

        public string ShoppingCartGroupId
        {
            get { return shoppingCartGroupId; }
            set
            {
                shoppingCartGroupId = value;
                OnPropertyChanged("ShoppingCartGroupId");
            }
        }

        public int OrderItemsCount
        {
            get { return orderItemsCount; }
            set
            {
                orderItemsCount = value;
                OnPropertyChanged("OrderItemsCount");
            }
        }

        public bool IsScreenNameSupplierVisible
        {
            get { return isScreenNameSupplierVisible; }
            set
            {
                isScreenNameSupplierVisible = value;
                OnPropertyChanged("IsScreenNameSupplierVisible");
            }
        }

        public bool IsRemoveItemInCartViewVisible
        {
            get { return isRemoveItemInCartViewVisible; }
            set
            {
                isRemoveItemInCartViewVisible = value;
                OnPropertyChanged("IsRemoveItemInCartViewVisible");
            }
        }

        public TransDetailsViewModel(
            INavigation navigation, 
            Item _Item = null,
            obShoppingCart _ShoppingCart = null,
            obOrder _Order = null,
            Boolean _CheckOutFromShoppingCart = false
            ) : base(navigation)
        {
            Navigation = navigation;
            Title = "Transaction Details";

            _DataService = new DataService();

            memberId = App.member.Id;
            OrderItemsCount = 0;
            IsScreenNameSupplierVisible = true;

            if (_Item != null)
            {
                CatalogItem = _Item;
                IsItemInputParam = true;

            }

            if (_ShoppingCart != null)
            {
                CatalogShoppingCartItem = _ShoppingCart;
                // A cart line with no total gets one computed here so later steps can use
                // TotalPriceINR/USD. A zero quantity is first raised to 1: an offer of 150 INR
                // with quantity 0 becomes quantity 1 and total 150.
                if (CatalogShoppingCartItem.TotalPriceINR == 0)
                {
                    if(CatalogShoppingCartItem.Quantity == 0) { CatalogShoppingCartItem.Quantity = 1; }
                    CatalogShoppingCartItem.TotalPriceINR = CatalogShoppingCartItem.OfferPriceINR * CatalogShoppingCartItem.Quantity;
                    CatalogShoppingCartItem.TotalPriceUSD = CatalogShoppingCartItem.OfferPriceUSD * CatalogShoppingCartItem.Quantity;
                }
                
                IsShoppingCartItemInputParam = true;

                // InfoTypeId is nullable; only a value equal to ShoppingCartItemInfoType.Expert
                // hides the supplier screen name.
                if(CatalogShoppingCartItem.InfoTypeId != null)
                {
                    if((int)CatalogShoppingCartItem.InfoTypeId == (int)ShoppingCartItemInfoType.Expert) //meaning it is a reading
                    {
                        IsScreenNameSupplierVisible = false;

                    }
                }
            }

            if (_Order != null)
            {
                CatalogOrder = _Order;                
                IsOrderInputParam = true;
            }

            // The empty collection is replaced once ExecuteReadCartItemsIntermediateCommand reads
            // the copied lines.
            if(_CheckOutFromShoppingCart)
            {
                CartItemsIntermediate = new ObservableCollection<obShoppingCart>();
                IsCheckoutInputParam = true;
            }

            // Starts the load chain. Execute returns at the first await inside the sync, so the
            // constructor finishes while the balance and amounts are still loading.
            SyncClientAccountForAllTypesCommand.Execute(null);

        }

        #region Sync Client Account With All Type Of TransType commands
        Command syncClientAccountForAllTypesCommand;
        /// <summary>
        /// Created on first access and cached. The lambda calls the async void method without
        /// awaiting it. No canExecute delegate is given, so ChangeCanExecute only re-raises
        /// CanExecuteChanged, and IsBusy does the actual gating; the other commands below follow
        /// the same pattern.
        /// </summary>
        public Command SyncClientAccountForAllTypesCommand { get => syncClientAccountForAllTypesCommand ?? (syncClientAccountForAllTypesCommand = new Command(async () => ExecuteSyncClientAccountForAllTypesCommand())); }

        /// <summary>
        /// First link of the load chain: asks the server to sync the member's client account and
        /// fetches the current balance only when that call returns true.
        /// </summary>
        async void ExecuteSyncClientAccountForAllTypesCommand()
        {
            if (IsBusy)
                return;

            // IsBusy is shared by all commands in this class, so any command started while this
            // runs returns at its first check.
            IsBusy = true;
            Boolean blnSyncResult = false;
            SyncClientAccountForAllTypesCommand.ChangeCanExecute();
            try
            {
                BillingAccount objBillingAccount = new BillingAccount();
                // Convert.ToInt64 throws on a member Id that isn't numeric. The exception is
                // caught below, blnSyncResult stays false, and the chain stops here with no case
                // flag set.
                objBillingAccount.UserId = Convert.ToInt64(App.member.Id);
                blnSyncResult = await _DataService.SyncClientAccountForAllTypes(objBillingAccount);
            }
            catch (Exception)
            {
            }
            finally
            {
                // IsBusy must be cleared before the next command is executed, because that command
                // returns immediately while IsBusy is true.
                IsBusy = false;
                SyncClientAccountForAllTypesCommand.ChangeCanExecute();

                if (blnSyncResult)
                {
                    GetClientCurrentBalanceCommand.Execute(App.member.Id);
                }
            }
        }
        #endregion

        #region Get Client Current Balance Commands
        Command getClientCurrentBalanceCommand;
        public Command GetClientCurrentBalanceCommand { get => getClientCurrentBalanceCommand ?? (getClientCurrentBalanceCommand = new Command(async () => ExecuteGetClientCurrentBalanceCommand())); }

        /// <summary>
        /// Reads the INR balance together with the USD to INR rate and the dollar load value. It
        /// stores them on the shared App.appObject and derives the USD balance from them.
        /// </summary>
        async void ExecuteGetClientCurrentBalanceCommand()
        {
            Boolean IsClientBalanceFetched = false;

            if (IsBusy)
                return;

            IsBusy = true;
            GetClientCurrentBalanceCommand.ChangeCanExecute();
            try
            {
                BillingAccountInfo billingAccountInfo = new BillingAccountInfo();

                // If the call returns null, reading ClientBalanceINR on the next line throws and
                // is caught, leaving IsClientBalanceFetched false so no later step runs.
                billingAccountInfo = await _DataService.ReadClientCurrentBalanceWithExRates(memberId);
                
                ClientBalanceINR = billingAccountInfo.ClientBalanceINR;
                App.appObject.ClientBalanceINR = clientBalanceINR;
                App.appObject.ExchangeRateUSDToINRSingle = billingAccountInfo.ExchangeRateUSDToINR;
                App.appObject.DollarLoad = billingAccountInfo.DollarLoad;

                ExpertFunctions expertFunctions = new ExpertFunctions();
                Decimal _ExchangeRateUSDToINRSingle = App.appObject.ExchangeRateUSDToINRSingle;
                Decimal _DollarLoad = App.appObject.DollarLoad;
                // The USD balance is not read from the server. It is computed from the INR balance
                // with the stored rate and dollar load, passing "INR" as the last argument.
                ClientBalanceUSD = expertFunctions.ReturnExpertDisplayPriceUSD((Decimal)ClientBalanceINR, _ExchangeRateUSDToINRSingle, _DollarLoad, "INR");
                IsClientBalanceFetched = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                GetClientCurrentBalanceCommand.ChangeCanExecute();

                // Picks the next step by input. An order is reloaded first, a checkout first
                // copies the cart into an intermediate group, and an item or cart line goes
                // straight to the amount comparison. CatalogOrder wins over the checkout flag when
                // both are present.
                if (IsClientBalanceFetched)
                {
                    if(CatalogOrder != null)
                    {
                       LoadOrderCommand.Execute(memberId);
                    }
                    else if (IsCheckoutInputParam)
                    {
                        InsertCartItemsInIntermediateCommand.Execute(null);
                    }
                    else
                    {
                        AfterClientBalanceGetsFetched();
                    }

                }

            }
        }
        #endregion

        #region Cart Line Of An Item Bought Directly
        /// <summary>
        /// The cart line of an item bought directly (CatalogItem, e.g. an offer in a message), added once; the order
        /// of either path (Pay from wallet or the pay modes) is made of it.
        /// </summary>
        private async System.Threading.Tasks.Task AddCatalogItemToCart()
        {
            clsShoppingCart mzShoppingCart = new clsShoppingCart();
            // Runs only for the direct-item case; when a cart line or an order was given,
            // CatalogShoppingCartItem or CatalogOrder is non-null and nothing is sent.
            if (CatalogShoppingCartItem == null && CatalogOrder == null && CatalogItem != null)
            {
                obShoppingCart _ShoppingCartItem = new obShoppingCart();

                decimal _PriceINR = CatalogItem.PriceINR;
                decimal _OfferPriceINR = CatalogItem.OfferPriceINR;
                decimal _PriceUSD = CatalogItem.PriceUSD;
                decimal _OfferPriceUSD = CatalogItem.OfferPriceUSD;
                string _ItemId = CatalogItem.Id;
                ShoppingCartItemIdType? _ShoppingCartItemIdType = CatalogItem.ItemIdType;
                decimal _Weight = CatalogItem.Weight;
                decimal _Quantity = CatalogItem.Quantity;

                // Quantity is cast from decimal to short, dropping any fraction (2.0 becomes 2).
                // The line is tagged ShoppingCartRefIdType.C2C with an empty string argument.
                _ShoppingCartItem = mzShoppingCart.ReturnShoppingCartObjectForAddingItem(App.member.Id, _PriceINR, _OfferPriceINR, _PriceUSD, _OfferPriceUSD, _ItemId, _ShoppingCartItemIdType, _Weight, (short)_Quantity, "", ShoppingCartRefIdType.C2C);

               obShoppingCart _ShoppingCartItemReturnValue = await _DataService.AddCartItem(_ShoppingCartItem);


                // Only the server Id is taken from the reply; the prices and other fields stay as
                // built locally. Storing the line in CatalogShoppingCartItem makes later calls
                // skip the add.
                _ShoppingCartItem.Id = _ShoppingCartItemReturnValue.Id;
                CatalogShoppingCartItem = _ShoppingCartItem;
            }
        }
        #endregion

        #region Redirect To Pay Modes Page
        /// <summary>
        /// Adds the direct item to the cart first so the pay mode page receives a cart line. It
        /// then pushes PayModeV1Page with the shortfall and the group id; when
        /// AppObject.UseNewPayModePage is false, nothing is pushed after the add.
        /// </summary>
        private async void RedirectToPayModePage()
        {
            await AddCatalogItemToCart();
            if (AppObject.UseNewPayModePage)
            {
                // Navigation goes through the Detail of the MasterDetailPage at
                // Application.Current.MainPage, so MainPage must be a MasterDetailPage or the cast
                // throws.
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new PayModeV1Page
                {
                    BindingContext = new PayModeV1ViewModel(CatalogShoppingCartItem, CatalogOrder, null, FundsToBeProcessedINR, FundsToBeProcessedUSD, ShoppingCartGroupId)
                    {
                        Navigation = this.Navigation
                    }
                });
            }
        }
        #endregion

        /// <summary>
        /// Computes the order value for whichever input is present and compares it with the INR
        /// balance to choose how the purchase is settled; the USD amounts follow the INR decision.
        /// </summary>
        private async void AfterClientBalanceGetsFetched()
        {
            // The balance is shown for any non-zero balance, negative included.
            if (ClientBalanceINR > 0 || ClientBalanceINR < 0)
            {
                IsClientBalanceVisible = true;
            }

            decimal orderValueINR = 0;
            decimal orderValueUSD = 0;

            // Input precedence is item, then cart line, then order, then checkout. Quantity is
            // cast to int, dropping any fraction: quantity 2 at an offer of 150 INR gives 300.
            if (CatalogItem != null)
            {
                orderValueINR = ((int)CatalogItem.Quantity * CatalogItem.OfferPriceINR);
                orderValueUSD = ((int)CatalogItem.Quantity * CatalogItem.OfferPriceUSD);
            }
            else if (CatalogShoppingCartItem != null)
            {
                orderValueINR = ((int)CatalogShoppingCartItem.Quantity * CatalogShoppingCartItem.OfferPriceINR);
                orderValueUSD = ((int)CatalogShoppingCartItem.Quantity * CatalogShoppingCartItem.OfferPriceUSD);
            }
            else if (CatalogOrder != null)
            {
                // Order totals come from the server copy loaded by ExecuteLoadOrderCommand.
                orderValueINR = CatalogOrder.OrderValueINR;
                orderValueUSD = CatalogOrder.OrderValueUSD;
            }
            else if (IsCheckoutInputParam)
            {
                // Checkout uses the sums over the intermediate lines, so this branch relies on
                // ExecuteReadCartItemsIntermediateCommand having run first.
                orderValueINR = CartItemsIntermediateOfferPriceINR;
                orderValueUSD = CartItemsIntermediateOfferPriceUSD;
            }


            // Exactly one branch runs. With an order value of 300 INR, a balance of 500 or 300
            // gives AllocateFundsCase, and 0 gives RedirectToPayModeCase with 300 to pay. A
            // balance of 100 or -50 gives AddFundsCase with 200 or 350 to add. A zero order value
            // with a zero balance takes this first branch.
            if (clientBalanceINR >= orderValueINR)
            {

                AllocateFundsCase = true;
               
            }
            else if (clientBalanceINR == 0)
            {
                RedirectToPayModeCase = true;

                FundsToAddINR = orderValueINR - ClientBalanceINR;
                // The USD shortfall subtracts the derived USD balance from the USD order value, so
                // it is computed separately from the INR figure rather than converted from it.
                FundsToAddUSD = orderValueUSD - ClientBalanceUSD;

                FinalAmountINR = orderValueINR - ClientBalanceINR;
                FinalAmountUSD = orderValueUSD - ClientBalanceUSD;

                FundsToBeProcessedINR = orderValueINR - ClientBalanceINR;
                FundsToBeProcessedUSD = orderValueUSD - ClientBalanceUSD;
            }
            else if (clientBalanceINR < orderValueINR)
            {
                AddFundsCase = true;

                FundsToAddINR = orderValueINR - ClientBalanceINR;
                FundsToAddUSD = orderValueUSD - ClientBalanceUSD;

                FinalAmountINR = orderValueINR - ClientBalanceINR;
                FinalAmountUSD = orderValueUSD - ClientBalanceUSD;

                FundsToBeProcessedINR = orderValueINR - ClientBalanceINR;
                FundsToBeProcessedUSD = orderValueUSD - ClientBalanceUSD;
            }
        }


        #region Proceed To Pay Mode Commands
        Command proceedToPayModeCommand;
        public Command ProceedToPayModeCommand { get => proceedToPayModeCommand ?? (proceedToPayModeCommand = new Command<Object>(async (parameter) => ExecuteProceedToPayModeCommand(parameter))); }

        /// <summary>
        /// RedirectToPayModePage is async void and returns at its first await, so this finally
        /// clears IsBusy while the cart add and navigation are still running.
        /// </summary>
        async void ExecuteProceedToPayModeCommand(Object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            ProceedToPayModeCommand.ChangeCanExecute();
            try
            {

                RedirectToPayModePage();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                ProceedToPayModeCommand.ChangeCanExecute();
            }
        }
        #endregion

        #region Allocate Funds To Item Order Commands
        Command allocateFundsCommand;
        public Command AllocateFundsCommand { get => allocateFundsCommand ?? (allocateFundsCommand = new Command<Object>(async (parameter) => ExecuteAllocateFundsCommand(parameter))); }

        /// <summary>
        /// Pays the order from the client balance. It adds the direct item to the cart if needed
        /// and creates an order as an internal settlement pending booking. It then marks the order
        /// booked and settled, debits the client account, flags the order as
        /// client-account-updated, and opens the billing page.
        /// </summary>
        async void ExecuteAllocateFundsCommand(Object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            AllocateFundsCommand.ChangeCanExecute();
            try
            {
                clsShoppingCart mzShoppingCart = new clsShoppingCart();

                await AddCatalogItemToCart();

                obOrder objOrder = new obOrder();

                PaymentStatus paymentStatus;
                paymentStatus = PaymentStatus.InternalSettlement;

                OrderStatus orderStatus;
                orderStatus = OrderStatus.OrderBookedPending;


                // On the checkout path the cart line id is null and the group id from
                // AddCartItemsInIntermediate is passed. The amounts fall back to the intermediate
                // sums when there is no single cart line.
                objOrder = mzShoppingCart.ReturnOrderObject(
                    App.member.Id,
                    App.SiteId,
                    CatalogShoppingCartItem?.Id,
                    ShoppingCartGroupId ?? "",
                    true,
                    2,
                    paymentStatus,
                    orderStatus,
                    CatalogShoppingCartItem?.TotalPriceINR ?? CartItemsIntermediateOfferPriceINR,
                    CatalogShoppingCartItem?.TotalPriceUSD ?? CartItemsIntermediateOfferPriceUSD);

                obOrder objAddOrderResult = new obOrder();
                objAddOrderResult = await _DataService.AddOrder(objOrder);

                // Each later step runs only when the one before it reports success; records
                // written by earlier steps remain when a later one fails.
                if (objAddOrderResult.ReturnStatus == ReturnStatus.Success)
                {
                    PaymentStatus newPaymentStatus = PaymentStatus.InternalSettlementSuccess;
                    OrderStatus newOrderStatus = OrderStatus.OrderBooked;

                    // The server-assigned Id and OrderIdLong are copied into the local order so
                    // the status update and the debit refer to the stored order.
                    objOrder.Id = objAddOrderResult.Id;
                    objOrder.OrderIdLong = objAddOrderResult.OrderIdLong;

                    objOrder.PaymentStatus = newPaymentStatus;
                    objOrder.OrderStatus = newOrderStatus;

                    obOrder objOrderUpdateStatus = new obOrder();
                    if(await _DataService.UpdateOrderStatusOnFundsAllocation(objOrder))
                    {
                        BillingAccount objBillingAccount = new BillingAccount();
                        objBillingAccount.UserId = Convert.ToInt64(App.member.Id);
                        // The debit amounts come from PaymentProcessedINR/USD as set on objOrder
                        // by ReturnOrderObject, and RefId with RefTypeId ties the debit to this
                        // order.
                        objBillingAccount.DebitINR = objOrder.PaymentProcessedINR;
                        objBillingAccount.DebitUSD = objOrder.PaymentProcessedUSD;
                        objBillingAccount.DebitTypeId = DebitType.OrderPayment;
                        objBillingAccount.RefId = objOrder.Id;
                        objBillingAccount.RefTypeId = BillingRefType.Order;  //holds Order Type
                        BaseModel objInsertStatus = await _DataService.InsertClientAccountDebit(objBillingAccount);
                        
                        if (objInsertStatus.ReturnStatus == ReturnStatus.Success)
                        {
                            obOrder newOrder = new obOrder();
                            newOrder.Id = objOrder.Id;
                            // Only Id and the flag are set on this fresh order object for the
                            // update call.
                            newOrder.ClientAccountUpdated = true;
                            await _DataService.UpdateOrderClientMISUpdatedStatus(newOrder);
                            // The billing page is pushed, and then the pages below the top of the
                            // RootPage stack are removed; MainPage has to be castable to both
                            // MasterDetailPage and RootPage for these calls.
                            RedirectToClientBilling();

                            await ((RootPage)Application.Current.MainPage).RemovePagesBelowTop();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                AllocateFundsCommand.ChangeCanExecute();
            }
        }
        #endregion

        /// <summary>
        /// Opens ClientBillingPage on the detail navigation stack with a new ClientBillingViewModel
        /// given false.
        /// </summary>
        private async void RedirectToClientBilling()
        {
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new ClientBillingPage
            {
                BindingContext = new ClientBillingViewModel(Navigation, false)
                {
                    Navigation = this.Navigation
                }
            }); ;
        }

        #region Load Transaction Order Commands
        Command loadOrderCommand;
        public Command LoadOrderCommand { get => loadOrderCommand ?? (loadOrderCommand = new Command(async () => ExecuteLoadOrderCommand())); }

        /// <summary>
        /// Order path: replaces the order passed in with the server's copy for the same Id, then
        /// loads its lines. AfterClientBalanceGetsFetched later reads OrderValueINR/USD from this
        /// copy.
        /// </summary>
        async void ExecuteLoadOrderCommand()
        {
            Boolean IsOrderLoaded = false;

            if (IsBusy)
                return;

            IsBusy = true;
            LoadOrderCommand.ChangeCanExecute();
            try
            {
                obOrder _Order = await _DataService.ReadOrder(memberId, catalogOrder.Id);

                if(_Order != null)
                {
                    // A null reply keeps the order passed in, leaves IsOrderLoaded false and ends
                    // the chain.
                    catalogOrder = _Order;
                    IsOrderLoaded = true;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                LoadOrderCommand.ChangeCanExecute();

                if (IsOrderLoaded)
                {
                    LoadOrderItemsCommand.Execute(memberId);
                }

            }
        }
        #endregion

        #region Load Order Items Commands
        Command loadOrderItemsCommand;
        public Command LoadOrderItemsCommand { get => loadOrderItemsCommand ?? (loadOrderItemsCommand = new Command(async () => ExecuteLoadOrderItemsCommand())); }

        /// <summary>
        /// Loads the order's lines into OrderItems and then runs the amount comparison, which uses
        /// the order totals rather than these lines.
        /// </summary>
        async void ExecuteLoadOrderItemsCommand()
        {
            Boolean IsOrderItemsLoaded = false;

            if (IsBusy)
                return;

            IsBusy = true;
            LoadOrderItemsCommand.ChangeCanExecute();
            try
            {
                IEnumerable<obShoppingCart> _OrderItems = await _DataService.ReadOrderItems(memberId, catalogOrder.Id);

                // A null sequence makes the ObservableCollection constructor throw; that is caught
                // and the comparison never runs.
                OrderItems = new ObservableCollection<obShoppingCart>(_OrderItems);
                IsOrderItemsLoaded = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                LoadOrderItemsCommand.ChangeCanExecute();

                if (IsOrderItemsLoaded)
                {
                    AfterClientBalanceGetsFetched();

                }



            }
        }
        #endregion

        #region Insert Cart Items In Intermediate Commands
        Command insertCartItemsInIntermediateCommand;
        public Command InsertCartItemsInIntermediateCommand { get => insertCartItemsInIntermediateCommand ?? (insertCartItemsInIntermediateCommand = new Command<Object>(async (parameter) => ExecuteInsertCartItemsInIntermediateCommand(parameter))); }

        /// <summary>
        /// Checkout path: asks the server to copy the member's cart into an intermediate group,
        /// sending only UserId, and keeps the returned Id as ShoppingCartGroupId.
        /// </summary>
        async void ExecuteInsertCartItemsInIntermediateCommand(Object parameter)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            InsertCartItemsInIntermediateCommand.ChangeCanExecute();

            string _ShoppingCartGroupId = "";

            try
            {

                obShoppingCart _ShoppingCart = new obShoppingCart();
                _ShoppingCart.UserId = App.member.Id;

                _ShoppingCart = await _DataService.AddCartItemsInIntermediate(_ShoppingCart);

                // Only a Success status sets the group id. Otherwise the local id stays empty and
                // the read below is skipped, ending the chain with no case flag set.
                if (_ShoppingCart.ReturnStatus == ReturnStatus.Success)
                {
                    _ShoppingCartGroupId = _ShoppingCart.Id;

                    ShoppingCartGroupId = _ShoppingCart.Id;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                InsertCartItemsInIntermediateCommand.ChangeCanExecute();

                if(_ShoppingCartGroupId != "")
                {
                    ReadCartItemsIntermediateCommand.Execute(null);
                }
            }
        }
        #endregion

        #region Read Cart Items Intermediate Commands
        Command readCartItemsIntermediateCommand;
        public Command ReadCartItemsIntermediateCommand { get => readCartItemsIntermediateCommand ?? (readCartItemsIntermediateCommand = new Command(async () => ExecuteReadCartItemsIntermediateCommand())); }

        /// <summary>
        /// Reads the lines stored under ShoppingCartGroupId, counts them and sums their offer
        /// prices. It then either sends the member back to the shopping cart or runs the amount
        /// comparison.
        /// </summary>
        async void ExecuteReadCartItemsIntermediateCommand()
        {
            Boolean IsCartItemsIntermediateFetched = false;

            if (IsBusy)
                return;

            IsBusy = true;
            ReadCartItemsIntermediateCommand.ChangeCanExecute();
            try
            {



                IEnumerable<obShoppingCart> _ShoppingCartFromDb = await _DataService.ReadCartItemsIntermediate(memberId, ShoppingCartGroupId);

                CartItemsIntermediate = new ObservableCollection<obShoppingCart>(_ShoppingCartFromDb);
                CartItemsIntermediateCount = CartItemsIntermediate.Count();
                IsCartItemsIntermediateFetched = true;

                // The sums restart at 0 and add each line's offer price once, without multiplying
                // by Quantity: lines at 150 and 200 INR give 350.
                CartItemsIntermediateOfferPriceINR = 0;
                CartItemsIntermediateOfferPriceUSD = 0;
                foreach (obShoppingCart _cartItem in CartItemsIntermediate)
                {
                    CartItemsIntermediateOfferPriceINR = CartItemsIntermediateOfferPriceINR + _cartItem.OfferPriceINR;
                    CartItemsIntermediateOfferPriceUSD = CartItemsIntermediateOfferPriceUSD + _cartItem.OfferPriceUSD;
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                ReadCartItemsIntermediateCommand.ChangeCanExecute();

                // The count is set only after a successful read, so on the first run a failed read
                // leaves it at 0 and also leads to the shopping cart page.
                if (CartItemsIntermediateCount == 0) //Check If There Are No Items In Cart
                {
                    RedirectToShoppingCartPage();
                }
                else if (IsCartItemsIntermediateFetched)
                {
                    AfterClientBalanceGetsFetched();
                }

            }
        }
        #endregion

        #region Redirect To Reading Details Commands
        Command redirectToReadingDetailsCommand;
        public Command RedirectToReadingDetailsCommand { get => redirectToReadingDetailsCommand ?? (redirectToReadingDetailsCommand = new Command<obShoppingCart>(async (_CartItem) => ExecuteRedirectToReadingDetailsCommand(_CartItem))); }

        /// <summary>
        /// Opens the reading details for the cart line given as the command parameter; the
        /// order-item argument is null in this call.
        /// </summary>
        async void ExecuteRedirectToReadingDetailsCommand(obShoppingCart _CartItem)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            RedirectToReadingDetailsCommand.ChangeCanExecute();
            try
            {
                RedirectToReadingDetails(null, _CartItem);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                RedirectToReadingDetailsCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Builds OrderReadingDetailsViewModel with the given order item, the cart line and true as
        /// its last argument, and pushes its page on the detail navigation stack.
        /// </summary>
        private async void RedirectToReadingDetails(obShoppingCart _OrderItem, obShoppingCart _CartItem)
        {


            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new OrderReadingDetailsPage
            {
                BindingContext = new OrderReadingDetailsViewModel(Navigation, _OrderItem, _CartItem, true)
                {
                    Navigation = this.Navigation
                }
            });

        }

        #endregion

        /// <summary>
        /// Called when the intermediate cart has no lines; pushes a new ShoppingCartPage whose view
        /// model gets null for both optional arguments.
        /// </summary>
        private async void RedirectToShoppingCartPage()
        {

            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new ShoppingCartPage
            {
                BindingContext = new ShoppingCartViewModel(Navigation, null, null)
                {
                    Navigation = this.Navigation
                }
            }); ;
        }
    }
}
