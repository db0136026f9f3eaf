/*
 * Backs an order-status screen that is opened from one billing account entry. The constructor
 * copies the entry's reference id and date into a new order and picks the member to read data for:
 * the target member if one is given, otherwise the signed-in member. It then either shows a funds
 * credit at once or starts loading order items, depending on whether the entry belongs to a client
 * or an expert account and whether it refers to an order or to a single order item. Every command
 * shares the IsBusy flag, so while one runs the others return at their guard. LoadOrderCommand
 * reads the order and then chains into the item load. Choosing an item pushes a reading-details
 * page.
 */
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Pages.WebBrowser;
using BraroVan.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;
using BraroVan.classes;
using BraroVan.Pages;

namespace BraroVan.ViewModels
{
    public class BillingDetailOrderViewModel : BaseViewModel
    {
        /// <summary>
        /// Created in the constructor; every order and order-item read in this class goes through
        /// it.
        /// </summary>
        readonly IDataService _DataService = null;
        string orderId;
        string orderIdLong;
        /// <summary>
        /// The constructor sets this to an empty obOrder, so Id, OrderDate and OrderValueINR can be
        /// filled in from the billing entry before anything is loaded.
        /// </summary>
        obOrder order;
        bool isFundsAdded;
        ObservableCollection<obShoppingCart> orderItems;
        int heightListView;
        bool isOrderDetailAvailable;
        bool showingOrderStatusAfterPGOROnAllocation;
        bool showingOrderStatusAfterPG;
        BillingAccount billingAccount;
        bool isBillingAccountTypeExpert;
        bool isBillingAccountTypeClient;
        bool isAddFundsCase;
        int orderItemsCount;
        Member targetMember;
        /// <summary>
        /// Member id passed to every data service read. It is the target member's Id when a target
        /// is given, otherwise the signed-in member's Id.
        /// </summary>
        string memberid;
        BraroVan.classes.EventAggregator eventAggregator;

        //---------------------------------------
        public string Name => "Order Status";

       
        /// <summary>
        /// This setter, like the ones for OrderIdLong, HeightListView and TargetMember, raises no
        /// change notification, so bound views are not refreshed when it is reassigned.
        /// </summary>
        public string OrderId { get => orderId; set { orderId = value; } }
        public string OrderIdLong { get => orderIdLong; set { orderIdLong = value; } }
        public obOrder Order
        {
            get { return order; }
            set
            {
                order = value;
                OnPropertyChanged("Order");
            }
        }
        public bool IsFundsAdded
        {
            get { return isFundsAdded; }
            set
            {
                isFundsAdded = value;
                OnPropertyChanged("IsFundsAdded");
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
        public int HeightListView { get => heightListView; set { heightListView = value; } }
        public bool IsOrderDetailAvailable
        {
            get { return isOrderDetailAvailable; }
            set
            {
                isOrderDetailAvailable = value;
                OnPropertyChanged("IsOrderDetailAvailable");
            }
        }
        public bool ShowingOrderStatusAfterPGOROnAllocation
        {
            get { return showingOrderStatusAfterPGOROnAllocation; }
            set
            {
                showingOrderStatusAfterPGOROnAllocation = value;
                OnPropertyChanged("ShowingOrderStatusAfterPGOROnAllocation");
            }
        }
        public bool ShowingOrderStatusAfterPG
        {
            get { return showingOrderStatusAfterPG; }
            set
            {
                showingOrderStatusAfterPG = value;
                OnPropertyChanged("ShowingOrderStatusAfterPG");
            }
        }
        public BillingAccount BillingAccount
        {
            get { return billingAccount; }
            set
            {
                billingAccount = value;
                OnPropertyChanged("BillingAccount");
            }
        }
        public bool IsBillingAccountTypeExpert
        {
            get { return isBillingAccountTypeExpert; }
            set
            {
                isBillingAccountTypeExpert = value;
                OnPropertyChanged("IsBillingAccountTypeExpert");
            }
        }
        public bool IsBillingAccountTypeClient
        {
            get { return isBillingAccountTypeClient; }
            set
            {
                isBillingAccountTypeClient = value;
                OnPropertyChanged("IsBillingAccountTypeClient");
            }
        }
        public bool IsAddFundsCase
        {
            get { return isAddFundsCase; }
            set
            {
                isAddFundsCase = value;
                OnPropertyChanged("IsAddFundsCase");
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
        public Member TargetMember { get => targetMember; set { targetMember = value; } }

        /// <summary>
        /// Every parameter after navigation is optional. When _billingAccount is null, only the
        /// member id, title and an empty order are set, and nothing is loaded.
        /// </summary>
        public BillingDetailOrderViewModel(INavigation navigation, BillingAccount _billingAccount =null,bool _IsBillingAccountTypeClient = false, bool _IsBillingAccountTypeExpert = false, Member _targetMember=null) : base(navigation)
        {
            _DataService = new DataService();

            if (_targetMember!=null)
            {
                TargetMember = _targetMember;
            }
            else
            {
                TargetMember = null;
            }

            // Must come before the billing-entry block, which writes Order.Id, OrderDate and
            // OrderValueINR into this instance.
            Order = new obOrder();

            if (TargetMember!=null)
            {
                memberid = TargetMember.Id;
            }
            else
            {
                // Requires App.member to be set when no target member is passed; otherwise reading
                // Id throws.
                memberid = App.member.Id;
            }

            
            Title = "Billing Details";
            OrderItemsCount = 0;

            // Assigned before any load is started, because the item handler branches on
            // BillingAccount.RefTypeId.
            BillingAccount = _billingAccount;
            if (_IsBillingAccountTypeClient)
            {
                IsBillingAccountTypeClient = true;
            }
            if (_IsBillingAccountTypeExpert)
            {
                IsBillingAccountTypeExpert = true;
            }

            if (_billingAccount != null)
            {
                Order.Id =_billingAccount.RefId;
                Order.OrderDate = _billingAccount.CreditDebitDate;
                // Client entry for an order. The flags must already be set above, because this
                // test reads IsBillingAccountTypeClient.
                if (_billingAccount.RefTypeId == BillingRefType.Order && IsBillingAccountTypeClient)
                {
                    // A positive credit is treated as added funds. For example, CreditINR 500 sets
                    // OrderValueINR to 500 and shows the details immediately. The return skips the
                    // item load and the expert branches.
                    if (_billingAccount.CreditINR > 0)
                    {
                        IsAddFundsCase = true;
                        IsFundsAdded = true;
                        Order.OrderValueINR = _billingAccount.CreditINR;
                        IsOrderDetailAvailable = true;
                        return;
                    }

                    // Reached when CreditINR is zero or negative; the order value then comes from
                    // DebitINR.
                    Order.OrderValueINR = _billingAccount.DebitINR;
                    // The argument is not read, because the command wraps a parameterless handler
                    // that uses the memberid field.
                    LoadOrderItemsCommand.Execute(memberid);
                }
                else if (_billingAccount.RefTypeId == BillingRefType.Order && IsBillingAccountTypeExpert)
                {
                    // Expert entry for an order: items load only when the credit is zero or more.
                    // A negative credit leaves IsOrderDetailAvailable false.
                    if (_billingAccount.CreditINR >= 0)
                    {
                        this.LoadOrderItemsCommand.Execute(memberid);
                    }
                }
                else if (_billingAccount.RefTypeId == BillingRefType.OrderItem && IsBillingAccountTypeExpert)
                {
                    // Same rule for an expert entry that refers to a single order item. The item
                    // handler reads that item by RefId instead of reading a list.
                    if (_billingAccount.CreditINR >= 0)
                    {
                        this.LoadOrderItemsCommand.Execute(memberid);
                    }
                }
            }
        }

        #region LoadOrderCommand
        Command loadOrderCommand;
        public Command LoadOrderCommand
        {
            get { return loadOrderCommand ?? (loadOrderCommand = new Command(ExecuteLoadOrderCommand)); }
        }
        /// <summary>
        /// Reads the order whose Id came from the billing entry's RefId. On success it replaces
        /// Order and then loads that order's items.
        /// </summary>
        async void ExecuteLoadOrderCommand()
        {
            bool IsOrderLoaded = false;

            // Shared busy flag: a call made while any command of this view model is running does
            // nothing.
            if (IsBusy)
                return;

            IsBusy = true;
            LoadOrderCommand.ChangeCanExecute();

            try
            {
                // A failure here is caught below, and IsOrderLoaded stays false, so no item load
                // follows.
                obOrder _Order = await _DataService.ReadOrder(memberid, Order.Id);

                // A null result keeps the order built in the constructor and skips the item load.
                if (_Order != null)
                {
                    Order = _Order;
                    IsOrderLoaded = true;

                }
            }
            catch (Exception err)
            {
                err.Message.ToString();
            }


            // IsBusy has to be cleared before chaining; otherwise the item handler would return at
            // its own IsBusy guard without loading anything.
            IsBusy = false;
            LoadOrderCommand.ChangeCanExecute();

            if (IsOrderLoaded)
            {
                this.LoadOrderItemsCommand.Execute(memberid);
            }
        }
        #endregion

        #region LoadOrderItemsCommand
        Command loadOrderItemsCommand;
        public Command LoadOrderItemsCommand
        {
            get { return loadOrderItemsCommand ?? (loadOrderItemsCommand = new Command(ExecuteLoadOrderItemsCommand)); }
        }
        /// <summary>
        /// Loads the items behind the billing entry into a new OrderItems collection and sets the
        /// count and availability flags. It needs BillingAccount to be non-null.
        /// </summary>
        async void ExecuteLoadOrderItemsCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            LoadOrderItemsCommand.ChangeCanExecute();

            try
            {
                // An OrderItem entry fetches one item, and an Order entry fetches the full list.
                // Any other reference type leaves OrderItems as it was.
                if (BillingAccount.RefTypeId == BillingRefType.OrderItem)
                {
                    obShoppingCart _OrderItem = new obShoppingCart();
                    _OrderItem = await _DataService.ReadOrderItem(memberid, BillingAccount.RefId);
                    if (_OrderItem != null)
                    {
                        // A new collection is assigned, rather than the old one being cleared, so
                        // the OrderItems setter raises its change notification.
                        OrderItems = new ObservableCollection<obShoppingCart>();
                        OrderItems.Add(_OrderItem);
                    }
                }
                else if (BillingAccount.RefTypeId == BillingRefType.Order)
                {
                    IEnumerable<obShoppingCart> _result = await _DataService.ReadOrderItems(memberid, BillingAccount.RefId);
                    OrderItems = new ObservableCollection<obShoppingCart>(_result);
                }

                // Set once either branch has run, even when the single-item read returned null and
                // OrderItems was not replaced.
                IsOrderDetailAvailable = true;
                int sum = 0;

                foreach (obShoppingCart _EachOrderItem in OrderItems)
                {
                    if (_EachOrderItem.IsReadingDetailsLinkVisible)
                    {
                        sum++;
                    }
                }

                // Counts every item, not just those with a reading-details link. For example,
                // three items give OrderItemsCount 3.
                OrderItemsCount = OrderItems.Count;
            }
            catch (Exception err)
            {
                err.Message.ToString();
            }
            finally
            {
                // Runs on success and on exception alike, so the busy flag never stays set after a
                // failed read.
                IsBusy = false;
                LoadOrderItemsCommand.ChangeCanExecute();
            }
        }
        #endregion

        #region RedirectToReadingDetailsCommand
        Command redirectToReadingDetailsCommand;

        public Command RedirectToReadingDetailsCommand
        {
            get
            {
                return redirectToReadingDetailsCommand ?? (redirectToReadingDetailsCommand = new Command<obShoppingCart>(ExecuteRedirectToReadingDetailsCommand));
            }
        }

        /// <summary>
        /// Bound to an item's reading-details action. Any exception from the navigation, including
        /// a failed MainPage cast, is dropped by the empty catch.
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
            finally
            {
                IsBusy = false;
                RedirectToReadingDetailsCommand.ChangeCanExecute();
            }
        }
        /// <summary>
        /// Opens OrderReadingDetailsPage for the item with a view model that does not refresh from
        /// the server. The branch chosen decides which constructor arguments that view model
        /// receives.
        /// </summary>
        async System.Threading.Tasks.Task RedirectToReadingDetails(obShoppingCart _OrderItem)
        {
            // The named-argument form with a null target member is used when the item exists or
            // the billing entry refers to a single item. Otherwise null is passed positionally as
            // the second argument.
            if (_OrderItem.IsOrderItemExists  || BillingAccount.RefTypeId == BillingRefType.OrderItem)
            {
                // The page is pushed onto the Detail page's stack of a MasterDetailPage, not onto
                // this view model's Navigation. The cast throws if MainPage is any other page
                // type.
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new OrderReadingDetailsPage() { BindingContext = new OrderReadingDetailsViewModel(Navigation, _objOrderItem: _OrderItem,_targetMember:null,_IsModeRefereshCCModelFromServer:false) { Navigation = Navigation } });
            }
            else
            {
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new OrderReadingDetailsPage() { BindingContext = new OrderReadingDetailsViewModel(Navigation,null, _objOrderItem:_OrderItem, _IsModeRefereshCCModelFromServer: false) { Navigation = Navigation } });
            }
        }
        #endregion
    }
}
