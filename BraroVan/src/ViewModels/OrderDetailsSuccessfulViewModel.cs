/*
 * Reloads an order from the data service and, when its payment status is accepted, overdue reading
 * or offline, loads its items and sets which totals and notices the page shows. Any other status
 * sends the user to the pending/failed order page instead. Both constructors resolve memberId,
 * which is the target member's Id when one is given and otherwise the signed-in member's, and then
 * start the order read. The order read chains to the item read, which syncs the client account
 * when IsComingFromPayGate is set. All commands share the base IsBusy flag as a gate, so each step
 * clears IsBusy before it starts the next. Other commands open the reading-details or item-status
 * pages, or hand a selected item back to a parent view model and close the modal.
 */
using BraroVan.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroVan.Models;
using BraroVan.Services;
using System.Collections.ObjectModel;
using BraroVan.Pages;
using MzNotificationsModels ;
using obOrder = BraroVan.Models.obOrder;
using BraroVan.Statics;
using static BraroVan.classes.EventAggregator;
using BraroVan.classes;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// View model for the order status page; a constructor sets its state once, and the chained
    /// read commands then fill it in.
    /// </summary>
    public class OrderDetailsSuccessfulViewModel : BaseViewModel
    {
		/// <summary>
		/// When true, the order read asks the RootPage to remove the pages below the top, whether
		/// the order turned out successful or not.
		/// </summary>
		public bool RemovePagesBelowTop;

        readonly IDataService _DataService;

        Command readOrderCommand;

        #region Public Properties
        public string Name => "Add Funds Item";

        /// <summary>
        /// Hides the base Title so that a null base value reads as "Order Status"; both
        /// constructors also set it explicitly.
        /// </summary>
        public new string Title
        {
            get { return base.Title ?? "Order Status"; }
            set { base.Title = value; }
        }

        //Extra
        public bool RemoveOrderDetailsPendingFailedPage;
        public EventAggregator eventAggregator;
        /// <summary>
        /// Set only by the second constructor, and null otherwise;
        /// ExecutePassListItemValueToBasePageCommand sends the chosen item to it.
        /// </summary>
        public BaseViewModel ParentViewModel;

        //Properties
        obOrder catalogOrder;
        public obOrder CatalogOrder
        {
            get { return catalogOrder; }
            set
            {
                catalogOrder = value;
                OnPropertyChanged(nameof(CatalogOrder));
            }
        }

        ObservableCollection<obShoppingCart> orderItems;
        public ObservableCollection<obShoppingCart> OrderItems
        {
            get
            {
                return orderItems;
            }
            set
            {
                orderItems = value;
                OnPropertyChanged(nameof(OrderItems));
            }
        }

        /// <summary>
        /// Set to true only when the order has exactly one item, with ItemId "1" and type AddFunds;
        /// nothing here sets it back to false.
        /// </summary>
        bool isOrderItemsContainOnlyAddFunds;
        public bool IsOrderItemsContainOnlyAddFunds
        {
            get { return isOrderItemsContainOnlyAddFunds; }
            set
            {
                isOrderItemsContainOnlyAddFunds = value;
                OnPropertyChanged(nameof(IsOrderItemsContainOnlyAddFunds));
            }
        }

        bool isOrderStatusHeadingVisible;
        public bool IsOrderStatusHeadingVisible
        {
            get { return isOrderStatusHeadingVisible; }
            set
            {
                isOrderStatusHeadingVisible = value;
                OnPropertyChanged(nameof(IsOrderStatusHeadingVisible));
            }
        }

        bool isSubTotalOrderItemsVisible;
        public bool IsSubTotalOrderItemsVisible
        {
            get { return isSubTotalOrderItemsVisible; }
            set
            {
                isSubTotalOrderItemsVisible = value;
                OnPropertyChanged(nameof(IsSubTotalOrderItemsVisible));
            }
        }

        bool isShippingChargesVisible;
        public bool IsShippingChargesVisible
        {
            get { return isShippingChargesVisible; }
            set
            {
                isShippingChargesVisible = value;
                OnPropertyChanged(nameof(IsShippingChargesVisible));
            }
        }

        bool isGrandTotalVisible;
        public bool IsGrandTotalVisible
        {
            get { return isGrandTotalVisible; }
            set
            {
                isGrandTotalVisible = value;
                OnPropertyChanged(nameof(IsGrandTotalVisible));
            }
        }

        bool isFundsProcessedVisible;
        public bool IsFundsProcessedVisible
        {
            get { return isFundsProcessedVisible; }
            set
            {
                isFundsProcessedVisible = value;
                OnPropertyChanged(nameof(IsFundsProcessedVisible));
            }
        }

        int heightListView;
        /// <summary>
        /// The setter raises no change notification, so ExecuteReadOrderItemsCommand raises it
        /// explicitly after assigning.
        /// </summary>
        public int HeightListView
        {
            get { return heightListView; }
            set
            {
                heightListView = value;
            }
        }

        /// <summary>
        /// When true, the order read shows the status heading, the visibility step may show the
        /// funds-processed notice, and the item read ends by syncing the client account.
        /// </summary>
        public bool IsComingFromPayGate
        {
            get { return isComingFromPayGate; }
            set
            {
                isComingFromPayGate = value;
                OnPropertyChanged(nameof(IsComingFromPayGate));
            }
        }
        bool isComingFromPayGate;

        bool isPassValueToBasePageButtonVisible;
        public bool IsPassValueToBasePageButtonVisible
        {
            get { return isPassValueToBasePageButtonVisible; }
            set
            {
                isPassValueToBasePageButtonVisible = value;
                OnPropertyChanged(nameof(IsPassValueToBasePageButtonVisible));
            }
        }
        #endregion

        Member targetMember;
        public Member TargetMember {
            get { return targetMember; }
            set
            {
                targetMember = value;
                OnPropertyChanged(nameof(TargetMember));
            }
        }

        obEmailNotificationType targetEmailNotificationType;
        public obEmailNotificationType TargetEmailNotificationType
        {
            get { return targetEmailNotificationType; }
            set
            {
                targetEmailNotificationType = value;
                OnPropertyChanged(nameof(TargetEmailNotificationType));
            }
        }

        /// <summary>
        /// Member whose order and items are read: the target member's Id when it is non-empty,
        /// otherwise App.member.Id.
        /// </summary>
        private string memberId;
        //Constructor
        public OrderDetailsSuccessfulViewModel(INavigation navigation, obOrder _Order, bool _RemovePagesBelowTop, bool _RemoveOrderDetailsPendingFailedPage = false,
            bool _isComingFromPayGate = false, Member _targetMember = null, obEmailNotificationType _targetEmailNotificationType = null)
            : base(navigation)
        {
            Navigation = navigation;
            Title = "Order Status";
            IsComingFromPayGate = _isComingFromPayGate;
            _DataService = new DataService();

            // TargetMember is never left null, so later code can read TargetMember.Id without a
            // null check.
            if (_targetMember == null)
            {
                TargetMember = new Member();
            }
            else
            {
                TargetMember = _targetMember;
            }

            // Example: a target member with Id "", or the fresh Member created above with a null
            // Id, falls back to the signed-in member, while a target with Id "42" reads that
            // member's order.
            if (TargetMember == null || TargetMember.Id == null || TargetMember.Id == "")
            {
                memberId = App.member.Id;
            }
            else
            {
                TargetMember = _targetMember;
                memberId = TargetMember.Id;
            }

            if (_targetEmailNotificationType != null)
            {
                TargetEmailNotificationType = _targetEmailNotificationType;
            }
            else
            {
                TargetEmailNotificationType = new obEmailNotificationType();
            }

            RemovePagesBelowTop = _RemovePagesBelowTop;
            RemoveOrderDetailsPendingFailedPage = _RemoveOrderDetailsPendingFailedPage;

            // With a null order, CatalogOrder stays null; the read then fails on CatalogOrder.Id
            // and ends in its error alert.
            if (_Order != null)
            {
                CatalogOrder = _Order;
            }

            // Called without await; it only starts the order read, so the constructor returns
            // before any data arrives.
            OnViewModelLoad();
        }

        /// <summary>
        /// Variant without INavigation; it calls the parameterless base constructor and leaves
        /// RemoveOrderDetailsPendingFailedPage at its default of false.
        /// </summary>
        public OrderDetailsSuccessfulViewModel(obOrder _Order, bool _isComingFromPayGate = false,
            Member _targetMember = null, bool _RemovePagesBelowTop = false, obEmailNotificationType _targetEmailNotificationType = null,
            BaseViewModel _parentViewModel = null) : base()
        {
            Title = "Order Status";
            _DataService = new DataService();

            // A parent view model makes the pass-value button visible, because
            // ExecutePassListItemValueToBasePageCommand needs the parent to hand the item back.
            if (_parentViewModel != null)
            {
                ParentViewModel = _parentViewModel;
                IsPassValueToBasePageButtonVisible = true;
            }
            else
            {
                ParentViewModel = null;
            }

            IsComingFromPayGate = _isComingFromPayGate;

            if (_targetMember == null)
            {
                TargetMember = new Member();
            }
            else
            {
                TargetMember = _targetMember;
            }

            // Same fallback as the first constructor, but here the null test is on the argument
            // itself rather than on the replacement Member.
            if ((_targetMember == null) || (TargetMember.Id == null) || (TargetMember.Id == ""))
            {
                memberId = App.member.Id;
            }
            else
            {
                TargetMember = _targetMember;
                memberId = TargetMember.Id;
            }

            if (_targetEmailNotificationType != null)
            {
                TargetEmailNotificationType = _targetEmailNotificationType;
            }
            else
            {
                TargetEmailNotificationType = new obEmailNotificationType();
            }


            if (_Order != null)
            {
                CatalogOrder = _Order;
            }

            RemovePagesBelowTop = _RemovePagesBelowTop;
            OnViewModelLoad();
        }

        async Task OnViewModelLoad()
        {
            ReadOrderCommand.Execute(null);
        }

        #region ReadOrderCommand
        /// <summary>
        /// Created on first access and then reused, so each ChangeCanExecute call reaches the same
        /// instance that a bound control holds.
        /// </summary>
        public Command ReadOrderCommand
            => readOrderCommand ??
            (readOrderCommand =
            new Command(ExecuteReadOrderCommand));

        /// <summary>
        /// Reads the order again by memberId and CatalogOrder.Id, replaces CatalogOrder with the
        /// returned copy, and then routes by payment status.
        /// </summary>
        async void ExecuteReadOrderCommand()
        {
            bool IsOrderFetched = false;
            // IsBusy is shared by every command in this class, so a call made while any of them is
            // running returns at once.
            if (IsBusy)
                return;
            IsBusy = true;
            ReadOrderCommand.ChangeCanExecute();

            try
            {
                obOrder _orderCheck = new obOrder();


                _orderCheck = await _DataService.ReadOrder(memberId, CatalogOrder.Id);
                CatalogOrder = _orderCheck;

                IsOrderFetched = true;
            }
            catch (Exception ex)
            {
                // On failure IsOrderFetched stays false, so the finally block only clears IsBusy
                // and no navigation follows.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Order Status", "Unable to read the order: " + ex.Message, "OK");
                
            }
            finally
            {
                // IsBusy must be cleared before ReadOrderItemsCommand runs below; otherwise its
                // own IsBusy check would return without loading the items.
                IsBusy = false;
                ReadOrderCommand.ChangeCanExecute();

                if (IsOrderFetched == true)
                {
                    // These three statuses count as a successful order; every other status leads
                    // to the pending/failed page.
                    if ((CatalogOrder.PaymentStatus == PaymentStatus.PaymentAccepted) ||
                        (CatalogOrder.PaymentStatus == PaymentStatus.OverdueReadingOrder) ||
                        (CatalogOrder.PaymentStatus == PaymentStatus.Offline))
                    {
                        if (IsComingFromPayGate == true)
                        {
                            IsOrderStatusHeadingVisible = true;
                        }

                        // Execute starts the async void item read, which returns at its first
                        // await, so the page removals below run while the items are still loading.
                        ReadOrderItemsCommand.Execute(null);

                        if (RemovePagesBelowTop == true)
                        {
                            var MasterPg = (MasterDetailPage)Xamarin.Forms.Application.Current.MainPage;
                            var RootPg = (RootPage)MasterPg;
                            await RootPg.RemovePagesBelowTop();
                        }
                        if (RemoveOrderDetailsPendingFailedPage == true)
                        {
                            var MasterPg = (MasterDetailPage)Xamarin.Forms.Application.Current.MainPage;
                            var RootPg = (RootPage)MasterPg;
                            await RootPg.RemoveOrderDetailsPendingFailedIfExist();
                        }
                    }
                    else
                    {
                        // Pages below the top are removed first, and then the pending/failed page
                        // is pushed with true for _RemoveOrderDetailsSuccesfulPageIfExists.
                        if (RemovePagesBelowTop == true)
                        {
                            var MasterPg = (MasterDetailPage)Xamarin.Forms.Application.Current.MainPage;
                            var RootPg = (RootPage)MasterPg;
                            await RootPg.RemovePagesBelowTop();
                        }

                        if ((AppObject._UseWebApiUrl == UseWebApiUrl.Local) ||
                            (AppObject._UseWebApiUrl == UseWebApiUrl.LocalSecured))
                        {
                            RedirectToOrderDetailsPendingFailedPage(true);
                        }
                        else
                        {
                            RedirectToOrderDetailsPendingFailedPage(true);
                        }
                    }
                }
            }
        }
        #endregion

        #region ReadOrderItemsCommand
        Command readOrderItemsCommand;
        public Command ReadOrderItemsCommand
            => readOrderItemsCommand ??
            (readOrderItemsCommand =
            new Command(ExecuteReadOrderItemsCommand));

        /// <summary>
        /// Loads the order's items, derives the add-funds flag and the list height, then sets
        /// visibility and, when IsComingFromPayGate is set, syncs the account.
        /// </summary>
        async void ExecuteReadOrderItemsCommand()
        {

            if (IsBusy)
                return;

            IsBusy = true;
            ReadOrderItemsCommand.ChangeCanExecute();

            try
            {
                var orderItemsList = await _DataService.ReadOrderItems(memberId, catalogOrder.Id);
                OrderItems = new ObservableCollection<obShoppingCart>(orderItemsList);

                // Example: a single item with ItemId "1" but a type other than AddFunds leaves the
                // flag unchanged.
                if (OrderItems.Count == 1)
                {
                    var item = OrderItems[0];
                    if (item.ItemId == "1")
                    {
                        if (item.ItemIdType == ShoppingCartItemIdType.AddFunds)
                        {
                            IsOrderItemsContainOnlyAddFunds = true;
                        }
                    }
                }

                int ReadingDetailsLinkOrderItemsCount = 0;
                foreach (obShoppingCart c in OrderItems)
                {
                    if (c.IsReadingDetailsLinkVisible == true)
                    {
                        ReadingDetailsLinkOrderItemsCount = ReadingDetailsLinkOrderItemsCount + 1;
                    }
                }

                // Each row counts 50 plus 10, and each row with a reading-details link counts
                // another 30; for example, 3 items with 1 link give 3*50 + 3*10 + 1*30 = 210.
                HeightListView = ((OrderItems.Count * 50) + (OrderItems.Count * 10) + (ReadingDetailsLinkOrderItemsCount * 30));
                OnPropertyChanged(nameof(HeightListView));
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Order Status", "Unable to read the order items: " + ex.Message, "OK");
                
            }
            finally
            {
                // Runs even when the item read failed, working from the CatalogOrder that is
                // already loaded.
                HandleVisibilityElements();

                // IsBusy is cleared before the account sync so that the sync's own IsBusy check
                // lets it run.
                IsBusy = false;
                ReadOrderItemsCommand.ChangeCanExecute();

                if (IsComingFromPayGate == true)
                {
                    SyncClientAccountForAllTypesCommand.Execute(null);
                }                    
            }
        }
        #endregion

        /// <summary>
        /// Shipping charges above zero show subtotal, shipping and grand total; zero or negative
        /// charges show only the grand total, so ShippingChargesINR 0 hides the subtotal and
        /// shipping rows.
        /// </summary>
        async void HandleVisibilityElements()
        {
            if (CatalogOrder.ShippingChargesINR > 0)
            {
                IsSubTotalOrderItemsVisible = true;
                IsShippingChargesVisible = true;
                IsGrandTotalVisible = true;
            }
            else
            {
                IsSubTotalOrderItemsVisible = false;
                IsShippingChargesVisible = false;
                IsGrandTotalVisible = true;
            }

            // The funds-processed notice is shown only when IsComingFromPayGate is set and the
            // processed amount differs from the order value; nothing here resets it to false.
            if (IsComingFromPayGate == true)
            {
                if (CatalogOrder.PaymentProcessedINR != CatalogOrder.OrderValueINR)
                {
                    IsFundsProcessedVisible = true;
                }
            }            
        }

        /// <summary>
        /// Pushes the pending/failed page onto the master-detail Detail stack, handing over this
        /// order, RemovePagesBelowTop, the given flag, IsComingFromPayGate and TargetMember, with
        /// no email notification type.
        /// </summary>
        async void RedirectToOrderDetailsPendingFailedPage(bool _RemoveOrderDetailsSuccesfulPageIfExists)
        {
            await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PushAsync(
                            new OrderDetailsPendingFailedPage()
                            {
                                BindingContext = new OrderDetailsPendingFailedViewModel(Navigation , CatalogOrder,
                                RemovePagesBelowTop, _RemoveOrderDetailsSuccesfulPageIfExists, IsComingFromPayGate , TargetMember , null) { Navigation = Navigation }
                            }

                         );
        }

        #region RedirectToReadingDetailsCommand
        Command redirectToReadingDetailsCommand;
        public Command RedirectToReadingDetailsCommand =>
               redirectToReadingDetailsCommand ??
               (redirectToReadingDetailsCommand =
               new Command<obShoppingCart>(ExecuteRedirectToReadingDetailsCommand));

        /// <summary>
        /// Opens the reading details for the tapped item; any navigation error is swallowed, and
        /// IsBusy is still cleared afterwards.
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
            catch (Exception ex)
            {                
            }

            IsBusy = false;
            RedirectToReadingDetailsCommand.ChangeCanExecute();
        }
        #endregion

        /// <summary>
        /// Passes the item as an order item, with no cart item and editing off, so the details view
        /// model reads order reading details and hides its edit button.
        /// </summary>
        async Task RedirectToReadingDetails(obShoppingCart _OrderItem)
        {
            await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PushAsync(
                            new OrderReadingDetailsPage()
                            {
                                BindingContext = new OrderReadingDetailsViewModel(Navigation, _OrderItem, null , false) { Navigation = Navigation }
                            }

                         );
        }


        #region SyncClientAccountForAllTypesCommand
        Command syncClientAccountForAllTypesCommand;
        public Command SyncClientAccountForAllTypesCommand =>
               syncClientAccountForAllTypesCommand ??
               (syncClientAccountForAllTypesCommand =
               new Command(ExecuteSyncClientAccountForAllTypesCommand));

        /// <summary>
        /// Syncs the billing account of App.member rather than memberId, so it uses the signed-in
        /// member even when a target member is shown; a non-numeric Id makes Convert.ToInt64 throw,
        /// and the catch swallows it.
        /// </summary>
        async void ExecuteSyncClientAccountForAllTypesCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            SyncClientAccountForAllTypesCommand.ChangeCanExecute();

            try
            {
                var billingAccount = new BillingAccount();

                billingAccount.UserId = Convert.ToInt64(App.member.Id);
                await _DataService.SyncClientAccountForAllTypes(billingAccount);
            }
            catch (Exception ex)
            {
                
            }

            IsBusy = false;
            SyncClientAccountForAllTypesCommand.ChangeCanExecute();
        }
        #endregion


        #region AddEmailNotificationForSendingCommand
        Command addEmailNotificationForSendingCommand;
        public Command AddEmailNotificationForSendingCommand =>
               addEmailNotificationForSendingCommand ??
               (addEmailNotificationForSendingCommand =
               new Command<obShoppingCart>(ExecuteAddEmailNotificationForSendingCommand));

        /// <summary>
        /// Builds a notification email for the given order item from the order's SiteId,
        /// TargetMember.Id, the item Id and TargetEmailNotificationType; any conversion error is
        /// swallowed.
        /// </summary>
        async void ExecuteAddEmailNotificationForSendingCommand(obShoppingCart _OrderItem)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            AddEmailNotificationForSendingCommand.ChangeCanExecute();

            try
            {
                obNotificationEmail _obNotificationEmail= new obNotificationEmail();

                // SiteId passes through Convert.ToByte before the Site cast, so a value outside 0
                // to 255 throws OverflowException, which the catch below absorbs.
                _obNotificationEmail.Site = (MzNotificationsModels.Site)Convert.ToByte(CatalogOrder.SiteId);
                _obNotificationEmail.ToUserId = Convert.ToInt64(TargetMember.Id);
                _obNotificationEmail.RefId = Convert.ToInt64(_OrderItem.Id);
                _obNotificationEmail.RefType = (NotificationRefType)NotificationRefType.CustomOrderItemReading;

                _obNotificationEmail.EmailNotificationType = TargetEmailNotificationType.EmailNotificationType;

                obEmailNotificationType dummy = new obEmailNotificationType();

                dummy.EmailNotificationType = _obNotificationEmail.EmailNotificationType;
            }
            catch (Exception ex)
            {
                
            }

            IsBusy = false;
            AddEmailNotificationForSendingCommand.ChangeCanExecute();
        }
        #endregion

        #region RedirectToEmailSettingsOrTypesCommand
        Command redirectToEmailSettingsOrTypesCommand;
        public Command RedirectToEmailSettingsOrTypesCommand =>
               redirectToEmailSettingsOrTypesCommand ??
               (redirectToEmailSettingsOrTypesCommand =
               new Command<obShoppingCart>(ExecuteRedirectToEmailSettingsOrTypesCommand));

        /// <summary>
        /// Records the given order item on the base CatalogTargetMemberDetails as a
        /// CustomOrderItemReading reference, using its numeric Id.
        /// </summary>
        async void ExecuteRedirectToEmailSettingsOrTypesCommand(obShoppingCart _OrderItem)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            redirectToEmailSettingsOrTypesCommand.ChangeCanExecute();
            try
            {
                CatalogTargetMemberDetails.TargetRefType = NotificationRefType.CustomOrderItemReading;
                CatalogTargetMemberDetails.TargetRefId = Convert.ToInt64(_OrderItem.Id);
            }
            catch (Exception ex)
            {
                
            }

            IsBusy = false;
            redirectToEmailSettingsOrTypesCommand.ChangeCanExecute();
        }
        #endregion

        /// <summary>
        /// Shares this view model's CatalogTargetMemberDetails with the item status view model, so
        /// a reference set by the previous command carries over.
        /// </summary>
        public async void GoToOrderItemStatusPage(obShoppingCart _orderItem)
        {
            await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PushAsync(
                            new OrderItemStatusPage()
                            {
                                BindingContext = new OrderItemStatusViewModel(Navigation, _orderItem) { CatalogTargetMemberDetails = CatalogTargetMemberDetails, Navigation = Navigation }
                            });
        }


        #region PassListItemValueToBasePageCommand
        Command passListItemValueToBasePageCommand;
        public Command PassListItemValueToBasePageCommand =>
               passListItemValueToBasePageCommand ??
               (passListItemValueToBasePageCommand =
               new Command<object>(ExecutePassListItemValueToBasePageCommand));

        /// <summary>
        /// Hands the selected item to ParentViewModel and closes the modal; with no parent, as
        /// after the first constructor, the call throws, the catch keeps only the message, and the
        /// modal stays open.
        /// </summary>
        async void ExecutePassListItemValueToBasePageCommand(object inobj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            PassListItemValueToBasePageCommand.ChangeCanExecute();

            try
            {
                // The command parameter must be an obShoppingCart; any other type throws
                // InvalidCastException, which the same catch handles.
                obShoppingCart selectedItem = (obShoppingCart)inobj;

                ParentViewModel.OnValueReceivedFromPushedPage(selectedItem);

                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                String strMessage = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                PassListItemValueToBasePageCommand.ChangeCanExecute();
            }
        }
        #endregion



    }
}
