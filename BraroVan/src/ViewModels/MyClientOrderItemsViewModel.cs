/*
 * Shows the order items belonging to one member and lets the user switch between two tabs or open
 * one item's reading details. Construction calls OnViewModelLoad, which resets titles, tabs and
 * the item list, picks the member and starts the load command. That command fetches items through
 * the data service and replaces OrderItems and OrderItemsCount. The load, redirect and tab
 * commands all check and set the shared IsBusy flag, so while one of them runs the others return
 * without doing anything. Most properties raise a change notification so bound views refresh.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.ViewModels.Base;

namespace BraroVan.ViewModels
{
    public class MyClientOrderItemsViewModel : BaseViewModel
    {
        /// <summary>
        /// Each constructor assigns a new DataService here, and because the field is readonly the
        /// same service is used for the whole lifetime of the view model.
        /// </summary>
        private readonly IDataService _DataService;

        public string Name => "Order Status";

        /// <summary>
        /// The setters of OrderId, OrderIdLong and HeightListView raise no change notification, so
        /// a binding only sees a new value when it reads the property again.
        /// </summary>
        public string OrderId
        {
            get => orderId;
            set { orderId = value; }
        }
        public string OrderIdLong
        {
            get => orderIdLong;
            set { orderIdLong = value; }
        }
        public obOrder Order
        {
            get => order;
            set { order = value; OnPropertyChanged("Order"); }
        }
        public bool IsFundsAdded
        {
            get => isFundsAdded;
            set { isFundsAdded = value; OnPropertyChanged("IsFundsAdded"); }
        }
        public ObservableCollection<obShoppingCart> OrderItems
        {
            get => orderItems;
            set { orderItems = value; OnPropertyChanged("OrderItems"); }
        }
        public int HeightListView
        {
            get => heightListView;
            set { heightListView = value; }
        }
        public bool IsOrderDetailAvailable
        {
            get => isOrderDetailAvailable;
            set { isOrderDetailAvailable = value; OnPropertyChanged("IsOrderDetailAvailable"); }
        }
        public bool ShowingOrderStatusAfterPGOROnAllocation
        {
            get => showingOrderStatusAfterPGOROnAllocation;
            set { showingOrderStatusAfterPGOROnAllocation = value; OnPropertyChanged("ShowingOrderStatusAfterPGOROnAllocation"); }
        }
        public bool ShowingOrderStatusAfterPG
        {
            get => showingOrderStatusAfterPG;
            set { showingOrderStatusAfterPG = value; OnPropertyChanged("ShowingOrderStatusAfterPG"); }
        }
        public BillingAccount BillingAccount
        {
            get => billingAccount;
            set { billingAccount = value; OnPropertyChanged("BillingAccount"); }
        }
        public bool IsBillingAccountTypeExpert
        {
            get => isBillingAccountTypeExpert;
            set { isBillingAccountTypeExpert = value; OnPropertyChanged("IsBillingAccountTypeExpert"); }
        }
        public bool IsBillingAccountTypeClient
        {
            get => isBillingAccountTypeClient;
            set { isBillingAccountTypeClient = value; OnPropertyChanged("IsBillingAccountTypeClient"); }
        }
        public bool IsAddFundsCase
        {
            get => isAddFundsCase;
            set { isAddFundsCase = value; OnPropertyChanged("IsAddFundsCase"); }
        }

        public int OrderItemsCount
        {
            get => orderItemsCount;
            set { orderItemsCount = value; OnPropertyChanged("OrderItemsCount"); }
        }
        
        public MainViewIconVisibility MainViewIconVisibility
        {
            get => mainViewIconVisibility;
            set { mainViewIconVisibility = value; OnPropertyChanged("MainViewIconVisibility"); }
        }

        /// <summary>
        /// OnViewModelLoad writes the backing field directly, so picking the member raises no
        /// Member change notification. The load command reads Member.Id, so a null member makes the
        /// load fail inside its try block and the list stays empty.
        /// </summary>
        public Member Member
        {
            get => member;
            set { member = value; OnPropertyChanged("Member"); }
        }

        /// <summary>
        /// Chooses which query the load command runs: true lists completed items where the member
        /// is the second argument, false lists undelivered items where the member is the first
        /// argument.
        /// </summary>
        public bool ReadOrderItemsRaisedForExpert
        {
            get => readOrderItemsRaisedForExpert;
            set { readOrderItemsRaisedForExpert = value; OnPropertyChanged("ReadOrderItemsRaisedForExpert"); }
        }

        /// <summary>
        /// Becomes true after the first load that succeeds. No code here sets it back to false, so
        /// it stays true after any later load.
        /// </summary>
        public bool IsOrderItemsFetchedOnLoad
        {
            get => isOrderItemsFetchedOnLoad;
            set { isOrderItemsFetchedOnLoad = value; OnPropertyChanged("IsOrderItemsFetchedOnLoad"); }
        }

        

        public bool IsTab1Selected
        {
            get => isTab1Selected;
            set { isTab1Selected = value; OnPropertyChanged("IsTab1Selected"); }
        }

        public bool IsTab2Selected
        {
            get => isTab2Selected;
            set { isTab2Selected = value; OnPropertyChanged("IsTab2Selected"); }
        }

        public string Tab1Heading
        {
            get => tab1Heading;
            set { tab1Heading = value; OnPropertyChanged("Tab1Heading"); }
        }

        public string Tab2Heading
        {
            get => tab2Heading;
            set { tab2Heading = value; OnPropertyChanged("Tab2Heading"); }
        }

        /// <summary>
        /// Stores the event aggregator and the icon-visibility object, then starts loading at once.
        /// The load begins before the constructor returns.
        /// </summary>
        public MyClientOrderItemsViewModel(
            EventAggregator eventAggregator,
            MainViewIconVisibility mvm,
            bool _ReadOrderItemsRaisedForExpert = false,
            Member _targetMemberByAd = null)
        {
            this.eventAggregator = eventAggregator;
            MainViewIconVisibility = mvm;
            _DataService = new DataService();
            OnViewModelLoad(_ReadOrderItemsRaisedForExpert, _targetMemberByAd);
        }
        /// <summary>
        /// Unlike the other constructor, this one leaves eventAggregator and MainViewIconVisibility
        /// null.
        /// </summary>
        public MyClientOrderItemsViewModel(bool _ReadOrderItemsRaisedForExpert = false, Member _targetMemberByAd = null)
        {
            _DataService = new DataService();
            OnViewModelLoad(_ReadOrderItemsRaisedForExpert, _targetMemberByAd);
        }
        /// <summary>
        /// Public, so it can be called again to reset the view model: it restores the titles,
        /// selects the first tab, clears the count and the collection, and then reloads.
        /// </summary>
        public void OnViewModelLoad(
            bool _ReadOrderItemsRaisedForExpert = false,
            Member _targetMemberByAd = null)
        {
            Title = "My Orders";
            IsTab1Selected = true;
            Tab1Heading = "   Pending   ";
            Tab2Heading = "   Completed   ";
            if (_ReadOrderItemsRaisedForExpert)
            {
                Title = "Client Sessions"; // طلبات العملاء
            }
            OrderItemsCount = 0;
            ReadOrderItemsRaisedForExpert = _ReadOrderItemsRaisedForExpert;
            OrderItems = new ObservableCollection<obShoppingCart>();
            // With no target member passed in, the signed-in App.member is used. For example, new
            // MyClientOrderItemsViewModel(true) loads the completed items of the current user
            // under the title "Client Sessions".
            if (_targetMemberByAd == null)
            {
                member = App.member;
            }
            else
            {
                member = _targetMemberByAd;
            }
            // The returned task is not awaited, so OnViewModelLoad and the constructor return
            // while the fetch is still running.
            LoadOrderItemsPaidByUser();
        }

        /// <summary>
        /// Runs the command synchronously through Execute. Because the handler is async void,
        /// Execute returns at the handler's first await rather than when the data arrive.
        /// </summary>
        private async Task LoadOrderItemsPaidByUser()
        {
            LoadOrderItemsPaidByUserCommand.Execute(null);
        }
        public Command LoadOrderItemsPaidByUserCommand
        {
            get
            {
                // Created on first access and cached, so ChangeCanExecute and Execute always act
                // on the same Command instance.
                return loadOrderItemsPaidByUserCommand ?? (loadOrderItemsPaidByUserCommand = new Command(ExecuteLoadOrderItemsPaidByUserCommand));
            }
        }
        async void ExecuteLoadOrderItemsPaidByUserCommand()
        {
            // IsBusy is shared with the other two commands. A load requested while a redirect or
            // tab switch is running is dropped, not queued.
            if (IsBusy)
                return;

            IsBusy = true;
            LoadOrderItemsPaidByUserCommand.ChangeCanExecute();
            try
            {
                // Both branches pass the same 20 and 0 arguments. Only the position of Member.Id
                // and the requested delivery status differ between them.
                if (ReadOrderItemsRaisedForExpert)
                {
                    var _orderItems = await _DataService.ReadOrderItemsPaidByUser("", Member.Id, 20, 0, ItemDeliveryStatus.Completed);
                    // A new collection replaces the old one instead of being filled in place. The
                    // OrderItems setter then raises one change notification for the whole list.
                    OrderItems = new ObservableCollection<obShoppingCart>(_orderItems);
                }
                else
                {
                    var _orderItems = await _DataService.ReadOrderItemsPaidByUser(Member.Id, "", 20, 0, ItemDeliveryStatus.NotDelivered);
                    OrderItems = new ObservableCollection<obShoppingCart>(_orderItems);
                }
                // OrderItemsCount is set only here and in OnViewModelLoad, so it matches the list
                // after each load that succeeds.
                OrderItemsCount = OrderItems.Count;
                if (!IsOrderItemsFetchedOnLoad)
                {
                    IsOrderItemsFetchedOnLoad = true;
                }
            }
            catch (Exception e)
            {
                // The message is kept only in a local variable and nothing is rethrown. After a
                // failed load, OrderItems and OrderItemsCount keep their previous values, which
                // after OnViewModelLoad means an empty list and 0.
                string ss = e.Message.ToString();
            }

            finally
            {
                // Runs on success and on failure, so a failed fetch does not leave IsBusy stuck at
                // true and block the other commands.
                IsBusy = false;
                LoadOrderItemsPaidByUserCommand.ChangeCanExecute();
            }
        }
        public Command RedirectToReadingDetailsCommand
        {
            get
            {
                // A generic Command, so the view passes the tapped obShoppingCart as the
                // parameter. A parameter of another type cannot be cast to obShoppingCart.
                return redirectToReadingDetailsCommand ?? (redirectToReadingDetailsCommand = new Command<obShoppingCart>(ExecuteRedirectToReadingDetailsCommand));
            }
        }
        async void ExecuteRedirectToReadingDetailsCommand(obShoppingCart _OrderItem)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            RedirectToReadingDetailsCommand.ChangeCanExecute();
            try
            {
                // Any failure here, including the MainPage cast, is caught below with no message.
                // IsBusy is still reset in the finally block.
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
        async Task RedirectToReadingDetails(obShoppingCart _OrderItem)
        {
            // Requires Application.Current.MainPage to be a MasterDetailPage and pushes the new
            // page onto its Detail stack. The new view model gets this view model's Navigation
            // both through its constructor and through the property initializer.
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation
                .PushAsync(new OrderReadingDetailsPage() { BindingContext = new OrderReadingDetailsViewModel(Navigation, _OrderItem) { Navigation = this.Navigation }, });

        }

        public Command OnTabClickCommand
        {
            get
            {
                return onTabClickCommand ?? (onTabClickCommand = new Command<string>(ExecuteOnTabClickCommand));
            }
        }
        async void ExecuteOnTabClickCommand(string _commandparam)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            OnTabClickCommand.ChangeCanExecute();
            try
            {
                // The comparison ignores case, so "Tab1" and "TAB1" both select the first tab. Any
                // other string leaves both flags unchanged. A null parameter throws inside the try
                // and is caught, which also leaves the flags unchanged.
                if (_commandparam.ToLower() == "tab1")
                {
                    IsTab1Selected = true;
                    IsTab2Selected = false;
                }
                else if (_commandparam.ToLower() == "tab2")
                {
                    IsTab1Selected = false;
                    IsTab2Selected = true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                OnTabClickCommand.ChangeCanExecute();

            }
        }

        private string orderId;
        private string orderIdLong;
        private obOrder order;
        private bool isFundsAdded;
        private ObservableCollection<obShoppingCart> orderItems;
        private int heightListView;
        private bool isOrderDetailAvailable;
        private bool showingOrderStatusAfterPGOROnAllocation;
        private bool showingOrderStatusAfterPG;
        private BillingAccount billingAccount;
        private bool isBillingAccountTypeExpert;
        private bool isBillingAccountTypeClient;
        private bool isAddFundsCase;
        private int orderItemsCount;
        private MainViewIconVisibility mainViewIconVisibility;
        private Member member;
        private bool readOrderItemsRaisedForExpert;
        private bool isOrderItemsFetchedOnLoad;
        private bool isTab1Selected;
        private bool isTab2Selected;
        private string tab1Heading;
        private string tab2Heading;
        /// <summary>
        /// Assigned only by the constructor that takes an EventAggregator. With the other
        /// constructor it stays null.
        /// </summary>
        private EventAggregator eventAggregator;
        private Command loadOrderItemsPaidByUserCommand;
        private Command redirectToReadingDetailsCommand;
        private Command onTabClickCommand;
    }
}
