/*
 * Loads a member's orders 20 at a time into OrdersCollection and opens the matching detail page
 * when an order is tapped. The member comes from CatalogTargetMemberDetails when it carries a
 * non-empty member Id, and from App.member otherwise. Each constructor ends in OnViewModelLoad,
 * which starts LoadOrdersCommand. Completed orders can switch on the suggest button when the
 * caller allowed it. When a parent view model is supplied, PassListItemValueToBasePageCommand
 * hands a chosen item back to that parent and closes the modal page instead of navigating.
 */
using MzNotificationsModels;
using obOrder = BraroVan.Models.obOrder;
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;
using BraroVan.MyModels;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
namespace BraroVan.ViewModels
{
    public class MyOrdersViewModel : BaseViewModel
    {
        ObservableCollection<obOrder> ordersCollection;
        /// <summary>
        /// The setter raises no PropertyChanged. The load raises it by name after appending rows
        /// instead.
        /// </summary>
        public ObservableCollection<obOrder> OrdersCollection
        {
            get => ordersCollection;
            set => ordersCollection = value;
        }
        public obSubCategory ParentSubCategory
        {
            get => parentSubCategory;
            set { parentSubCategory = value; OnPropertyChanged("ParentSubCategory"); }
        }
        obSubCategory parentSubCategory;

        public obSubCategory SelectedCategory
        {
            get => selectedCategory;
            set { selectedCategory = value; OnPropertyChanged("SelectedCategory"); }
        }
        obSubCategory selectedCategory;
        public obSubCategory AddingCategory
        {
            get => addingCategory;
            set { addingCategory = value; OnPropertyChanged("AddingCategory"); }
        }
        obSubCategory addingCategory;

        bool isViewMode;
        public bool IsViewMode
        {
            get => isViewMode;
            set { isViewMode = value; OnPropertyChanged("IsViewMode"); }
        }
        bool isEditMode;
        public bool IsEditMode
        {
            get => isEditMode;
            set { isEditMode = value; OnPropertyChanged("IsEditMode"); }
        }
        bool isAddMode;
        public bool IsAddMode
        {
            get => isAddMode;
            set { isAddMode = value; OnPropertyChanged("IsAddMode"); }
        }
        bool showSuggestButtonOnMyOrders;
        public bool ShowSuggestButtonOnMyOrders
        {
            get => showSuggestButtonOnMyOrders;
            set { showSuggestButtonOnMyOrders = value; OnPropertyChanged("ShowSuggestButtonOnMyOrders"); }
        }

        /// <summary>
        /// Holds the caller's permission for the suggest button, fixed at load.
        /// ShowSuggestButtonOnMyOrders turns on only when this is true and a completed order has
        /// been loaded.
        /// </summary>
        bool ShowSuggestButtonOnMyOrdersFromPrevPage;

        MainViewIconVisibility mainViewIconVisibility;
        public MainViewIconVisibility MainViewIconVisibility
        {
            get => mainViewIconVisibility;
            set { mainViewIconVisibility = value; OnPropertyChanged("MainViewIconVisibility"); }
        }

        bool isPassListItemValueToBasePageVisible;
        public bool IsPassListItemValueToBasePageVisible
        {
            get => isPassListItemValueToBasePageVisible;
            set { isPassListItemValueToBasePageVisible = value; OnPropertyChanged("IsPassListItemValueToBasePageVisible"); }
        }

        public Action OnOrderItemClickAction;

        public string Name => "Categories";
        private readonly IDataService _DataService;
        EventAggregator eventAggregator;
        /// <summary>
        /// Receives the value chosen through PassListItemValueToBasePageCommand. It is null unless
        /// the third constructor is given a parent.
        /// </summary>
        public BaseViewModel ParentViewModel;

        public MyOrdersViewModel(EventAggregator eventAggregator, MainViewIconVisibility mvm, Member _targetMember, obEmailNotificationType _targetEmailNotificationType = null, bool _ShowSuggestButtonOnMyOrders = false)
        {
            this.eventAggregator = eventAggregator;
            MainViewIconVisibility = mvm;
            _DataService = new DataService();
            OnViewModelLoad(_targetMember,_targetEmailNotificationType,_ShowSuggestButtonOnMyOrders);
        }
        public MyOrdersViewModel(Member _targetMember, obEmailNotificationType _targetEmailNotificationType = null, bool _ShowSuggestButtonOnMyOrders = false)
        {
            _DataService = new DataService();
            OnViewModelLoad(_targetMember, _targetEmailNotificationType,_ShowSuggestButtonOnMyOrders);
        }
        /// <summary>
        /// CatalogTargetMemberDetails and ParentViewModel are set before OnViewModelLoad because
        /// the load it starts reads the member details synchronously, before its first await. A
        /// non-null parent also makes the pass-back control visible.
        /// </summary>
        public MyOrdersViewModel(obTargetMemberDetails _targetMemberDetails = null, bool _ShowSuggestButtonOnMyOrders = false, BaseViewModel _parentViewModel = null)
        {
            _DataService = new DataService();
            CatalogTargetMemberDetails = _targetMemberDetails;
            if (_parentViewModel != null)
            {
                ParentViewModel = _parentViewModel;
                IsPassListItemValueToBasePageVisible = true;
            }
            else
            {
                ParentViewModel = null;
            }
            OnViewModelLoad(null, null, _ShowSuggestButtonOnMyOrders);
        }
        /// <summary>
        /// The suggest flag must be stored before LoadOrders, which reads it while adding each
        /// order.
        /// </summary>
        public void OnViewModelLoad(Member _targetMember, obEmailNotificationType _targetEmailNotificationType,bool _ShowSuggestButtonOnMyOrders)
        {
            Title = "Orders List";

            ShowSuggestButtonOnMyOrdersFromPrevPage = _ShowSuggestButtonOnMyOrders;
            OrdersCollection = new ObservableCollection<obOrder>();
            LoadOrders();
        }
        private async Task LoadOrders()
        {
            LoadOrdersCommand.Execute(null);
        }

        #region Commands
        Command loadOrdersCommand;
        public Command LoadOrdersCommand
        {
            get => loadOrdersCommand ?? (loadOrdersCommand = new Command(ExecuteLoadOrdersCommand));
        }
        /// <summary>
        /// Appends the next page of orders, where skip is the number of orders already held and
        /// take is 20. Example: with 20 orders loaded, the next call asks for rows 20 to 39 and
        /// appends what comes back. An empty page changes nothing.
        /// </summary>
        async void ExecuteLoadOrdersCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            LoadOrdersCommand.ChangeCanExecute();

            try
            {
                string memberId = "";
                // Falls back to App.member.Id when the details, the target member or its Id is
                // null, or when the Id is empty.
                if (CatalogTargetMemberDetails == null)
                {
                    memberId = App.member.Id;
                }
                else if (CatalogTargetMemberDetails.TargetMember == null)
                {
                    memberId = App.member.Id;
                }
                else if (CatalogTargetMemberDetails.TargetMember.Id == null)
                {
                    memberId = App.member.Id;
                }
                else if (CatalogTargetMemberDetails.TargetMember.Id == "")
                {
                    memberId = App.member.Id;
                }
                else
                {
                    memberId = CatalogTargetMemberDetails.TargetMember.Id;
                }
                byte _takeResults = 20;
                int skipResults = OrdersCollection.Count;
                // The flag passed to ReadMyOrders stays true unless a target member exists whose
                // Id is not the empty string. A target member with a null Id also sets it to
                // false.
                bool _boolFlag = true;
                if (CatalogTargetMemberDetails != null)
                {
                    if (CatalogTargetMemberDetails.TargetMember != null)
                    {
                        if (CatalogTargetMemberDetails.TargetMember.Id != "")
                        {
                            _boolFlag = false;
                        }
                    }
                }
                ObservableCollection<obOrder> OrderListTemp = new ObservableCollection<obOrder>(await _DataService.ReadMyOrders(memberId, _takeResults, skipResults, _boolFlag));

                if (OrderListTemp.Count != 0)
                {
                    foreach (var order in OrderListTemp)
                    {
                        this.OrdersCollection.Add(order);

                        // Turns the suggest button on at the first completed order when the caller
                        // allowed it. Nothing here turns it off again.
                        if (ShowSuggestButtonOnMyOrdersFromPrevPage == true && ShowSuggestButtonOnMyOrders == false && order.PaymentStatusDisplay == "Completed")
                        {
                            ShowSuggestButtonOnMyOrders = true;
                        }
                    }                                   
                    OnPropertyChanged("OrdersCollection");
                }
            }
            catch (Exception ex)
            {
                // Failures are swallowed without a message. IsBusy is still released in finally,
                // and the collection keeps the rows it already had.
                ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                LoadOrdersCommand.ChangeCanExecute();
            }
        }
        public Command OnOrderClickCommand
        {
            get => onOrderClickCommand ?? (onOrderClickCommand = new Command<obOrder>(ExecuteOnOrderClickCommand));
        }
        /// <summary>
        /// Opens the detail page for a tapped order without animation. The navigation stack is
        /// MainPage itself when it is a CRMNavigationPage, otherwise the Detail of a RootPage main
        /// page. Any exception, including a failed cast or a non-numeric order Id, is swallowed.
        /// </summary>
        async void ExecuteOnOrderClickCommand(obOrder inobj)
        {
            try
            {
                CRMNavigationPage _navigation = Application.Current.MainPage as CRMNavigationPage;
                if (_navigation == null)
                {
                    _navigation = (CRMNavigationPage)(Application.Current.MainPage as RootPage).Detail; 
                }

                var navigation = _navigation.Navigation;

                // Completed orders open the successful-order page. Every other payment status
                // opens the pending/failed page.
                if (inobj.PaymentStatusDisplay == "Completed")
                {
                    // When member details are present, their target member and email notification
                    // type are passed to the page. Otherwise both are null.
                    if (CatalogTargetMemberDetails != null)
                    {
                        await navigation.PushAsync(new OrderDetailsSuccessfulPage
                        {
                            BindingContext = new OrderDetailsSuccessfulViewModel(inobj, false, CatalogTargetMemberDetails.TargetMember, false, CatalogTargetMemberDetails.TargetEmailNotificationType, ParentViewModel)
                            {
                                CatalogTargetMemberDetails = CatalogTargetMemberDetails,
                                Navigation = this.Navigation
                            }
                        },false);
                    }
                    else
                    {
                        await navigation.PushAsync(new OrderDetailsSuccessfulPage
                        {
                            BindingContext = new OrderDetailsSuccessfulViewModel(inobj, false, null, false, null, ParentViewModel)
                            {
                                CatalogTargetMemberDetails = CatalogTargetMemberDetails,
                                Navigation = this.Navigation
                            }
                        },false);
                    }                    
                }
                else
                {
                    // The tapped order is recorded on the shared details object as an Order
                    // reference only when a target member with a non-empty Id exists. That same
                    // object, now changed on this view model too, is then handed to the
                    // pending/failed view model.
                    if (CatalogTargetMemberDetails != null)
                    {
                        if (CatalogTargetMemberDetails.TargetMember != null)
                        {
                            if (CatalogTargetMemberDetails.TargetMember.Id != null)
                            {
                                if (CatalogTargetMemberDetails.TargetMember.Id != "")
                                {
                                    CatalogTargetMemberDetails.TargetRefId = Convert.ToInt64(inobj.Id); CatalogTargetMemberDetails.TargetRefType = MzNotificationsModels.NotificationRefType.Order;
                                }
                            }
                        }
                    }
                    await navigation.PushAsync(new OrderDetailsPendingFailedPage
                    {
                        BindingContext = new OrderDetailsPendingFailedViewModel(inobj, false, false, CatalogTargetMemberDetails)
                        {
                            CatalogTargetMemberDetails = CatalogTargetMemberDetails,
                            Navigation = this.Navigation
                        }
                    },false);
                }
            }
            catch (Exception ex)
            { ex.Message.ToString(); }

        }
        public Command PassListItemValueToBasePageCommand
        {
            get => passListItemValueToBasePageCommand ?? (passListItemValueToBasePageCommand = new Command<object>(ExecutePassListItemValueToBasePageCommand));
        }
        /// <summary>
        /// Hands the tapped item to ParentViewModel before popping the modal page, so the parent
        /// has the value before this page closes. ParentViewModel is set only by the third
        /// constructor when given a parent. Without one, the exception is swallowed and the page
        /// stays open.
        /// </summary>
        async void ExecutePassListItemValueToBasePageCommand(object inobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            PassListItemValueToBasePageCommand.ChangeCanExecute();

            try
            {
                ParentViewModel.OnValueReceivedFromPushedPage(inobj);
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            { ex.Message.ToString(); }
            finally
            {
                IsBusy = false;
                PassListItemValueToBasePageCommand.ChangeCanExecute();
            }
        }

        Command onOrderClickCommand;
        Command passListItemValueToBasePageCommand;
        #endregion
    }
}
