/*
 * Lists client sessions for App.member, or for a member passed in, under two tabs, pending and
 * completed, and opens a detail page when an item is tapped. Construction calls OnViewModelLoad,
 * which resets the tab state and fires LoadMyClientSessionsCommand for the pending list. Each load
 * appends its results to OrderItems. A tab click empties OrderItems, flips the tab flags and, once
 * IsBusy is released, reloads with the matching list key. A tap goes to the reading-details page
 * on the first tab, or on the second tab to a billing page chosen by the billing reference type.
 * The load, tab and reading-details commands share IsBusy, so each one drops calls made while
 * another is running.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Billing;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using BraroVan.Views;
using BraroVan.Views.Billing;
using Xamarin.Forms;
namespace BraroVan.ViewModels
{
    public class MyClientSessionsViewModel : BaseViewModel
    {
        /// <summary>
        /// HeightListView, OrderId and OrderIdLong set their fields without raising
        /// PropertyChanged, so a binding reads them once and does not see later changes.
        /// </summary>
        int heightListView;
        public int HeightListView
        {
            get { return heightListView; }
            set { heightListView = value; }
        }

        string orderId;
        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; }
        }

        string orderIdLong;
        public string OrderIdLong
        {
            get { return orderIdLong; }
            set { orderIdLong = value; }
        }

        obOrder order;
        public obOrder Order {
            get { return order; }
            set { order = value; OnPropertyChanged("Order"); }
        }

        bool isFundsAdded = false;
        public bool IsFundsAdded
        {
            get { return isFundsAdded; }
            set { isFundsAdded = value; OnPropertyChanged("IsFundsAdded"); }
        }

        ObservableCollection<obShoppingCart> orderItems;
        public ObservableCollection<obShoppingCart> OrderItems
        {
            get { return orderItems; }
            set { orderItems = value; OnPropertyChanged("OrderItems"); }
        }

        bool isOrderDetailAvailable;
        public bool IsOrderDetailAvailable
        {
            get { return isOrderDetailAvailable; }
            set { isOrderDetailAvailable = value; OnPropertyChanged("IsOrderDetailAvailable"); }          
        }

        bool showingOrderStatusAfterPGOROnAllocation = false;
        public bool ShowingOrderStatusAfterPGOROnAllocation
        {
            get { return showingOrderStatusAfterPGOROnAllocation; }
            set { showingOrderStatusAfterPGOROnAllocation = value; OnPropertyChanged("ShowingOrderStatusAfterPGOROnAllocation"); }
        }
        
        bool showingOrderStatusAfterPG = false;
        public bool ShowingOrderStatusAfterPG
        {
            get { return showingOrderStatusAfterPG; }
            set { showingOrderStatusAfterPG = value; OnPropertyChanged("ShowingOrderStatusAfterPG"); }
        }
        
        BillingAccount billingAccount;
        public BillingAccount BillingAccount
        {
            get { return billingAccount; }
            set { billingAccount = value; OnPropertyChanged("BillingAccount"); }
        }  
        
        bool isBillingAccountTypeExpert;
        public bool IsBillingAccountTypeExpert
        {
            get { return isBillingAccountTypeExpert; }
            set { isBillingAccountTypeExpert = value; OnPropertyChanged("IsBillingAccountTypeExpert"); }
        }
        
        bool isBillingAccountTypeClient;
        public bool IsBillingAccountTypeClient
        {
            get { return isBillingAccountTypeClient; }
            set { isBillingAccountTypeClient = value; OnPropertyChanged("IsBillingAccountTypeClient"); }
        }

        bool isAddFundsCase = false;
        public bool IsAddFundsCase
        {
            get { return isAddFundsCase; }
            set { isAddFundsCase = value; OnPropertyChanged("IsAddFundsCase"); }
        }

        int orderItemsCount;
        public int OrderItemsCount
        {
            get { return orderItemsCount; }
            set { orderItemsCount = value; OnPropertyChanged("OrderItemsCount"); }
        }

        MainViewIconVisibility mainViewIconVisibility;
        public MainViewIconVisibility MainViewIconVisibility
        {
            get { return mainViewIconVisibility; }
            set { mainViewIconVisibility = value; OnPropertyChanged("MainViewIconVisibility"); }
        }

        Member member;
        public Member Member
        {
            get { return member; }
            set { member = value; OnPropertyChanged("Member"); }
        }

        /// <summary>
        /// Becomes true after the first finished load of the current tab. Tab clicks and
        /// OnViewModelLoad set it back to false.
        /// </summary>
        bool isOrderItemsFetchedOnLoad = false; 
        public bool IsOrderItemsFetchedOnLoad
        {
            get { return isOrderItemsFetchedOnLoad; }
            set { isOrderItemsFetchedOnLoad = value; OnPropertyChanged("IsOrderItemsFetchedOnLoad"); }
        }  

        bool isTab1Selected = false;
        public bool IsTab1Selected
        {
            get { return isTab1Selected; }
            set { isTab1Selected = value; OnPropertyChanged("IsTab1Selected"); }
        }

        bool isTab2Selected = false;
        public bool IsTab2Selected
        {
            get { return isTab2Selected; }
            set { isTab2Selected = value; OnPropertyChanged("IsTab2Selected"); }
        }
        
        /// <summary>
        /// Gates ExecuteLoadMyClientSessionsCommand. Once a load returns no rows it turns false,
        /// and later loads return at once until a tab click or OnViewModelLoad sets it back to
        /// true.
        /// </summary>
        bool isMoreOrderItemsExist = false;
        public bool IsMoreOrderItemsExist
        {
            get { return isMoreOrderItemsExist; }
            set { isMoreOrderItemsExist = value; OnPropertyChanged("IsMoreOrderItemsExist"); }
        }

        bool isTab3Visible = false;
        public bool IsTab3Visible
        {
            get { return isTab3Visible; }
            set { isTab3Visible = value; OnPropertyChanged("IsTab3Visible"); }
        }
        
        string tab1Heading;
        public string Tab1Heading
        {
            get { return tab1Heading; }
            set { tab1Heading = value; OnPropertyChanged("Tab1Heading"); }
        }

        string tab2Heading;
        public string Tab2Heading
        {
            get { return tab2Heading; }
            set { tab2Heading = value; OnPropertyChanged("Tab2Heading"); }
        }

        private readonly IDataService _DataService;
        public string Name => "Order Status";
        EventAggregator eventAggregator;
        /// <summary>
        /// Stores the aggregator and the icon-visibility object before OnViewModelLoad, so they are
        /// in place when the first load starts. The load is not awaited, so the constructor returns
        /// before any rows arrive.
        /// </summary>
        public MyClientSessionsViewModel(EventAggregator eventAggregator, MainViewIconVisibility mvm, Member _targetMemberByAd = null)
        {
            this.eventAggregator = eventAggregator;
            MainViewIconVisibility = mvm;
            _DataService = new DataService();
            OnViewModelLoad(_targetMemberByAd);
        }
        /// <summary>
        /// Same start-up without an aggregator or icon visibility, so both stay null.
        /// </summary>
        public MyClientSessionsViewModel(Member _targetMemberByAd = null)
        {
            _DataService = new DataService();
            OnViewModelLoad(_targetMemberByAd);
        }

        /// <summary>
        /// Resets the view to the pending tab with an empty list and fires the first load. A null
        /// argument selects App.member, otherwise the given member is used. In both cases the
        /// backing field is set directly, so no PropertyChanged is raised for Member.
        /// </summary>
        public void OnViewModelLoad(Member _targetMemberByAd = null)
        {
            Title = "My Client Sessions";

            IsTab1Selected = true;
            Tab1Heading = "   Pending   ";
            Tab2Heading = "   Completed   ";

            OrderItemsCount = 0;
            OrderItems = new ObservableCollection<obShoppingCart>();

            if (_targetMemberByAd == null)
                member = App.member;
            else
                member = _targetMemberByAd;


            // Both flags must be reset before loading, because a false IsMoreOrderItemsExist would
            // make the load return without fetching.
            IsMoreOrderItemsExist = true;
            IsOrderItemsFetchedOnLoad = false;
            LoadMyClientSessions();            
        }
        /// <summary>
        /// Executes the command instead of awaiting work, so the caller carries on while the async
        /// void handler runs.
        /// </summary>
        private async Task LoadMyClientSessions()
        {
            LoadMyClientSessionsCommand.Execute("ClientSessionsPending");
        }
        #region Commands
        Command loadMyClientSessionsCommand;
        public Command LoadMyClientSessionsCommand
        {
            // Created on first read and reused afterwards, so every ChangeCanExecute call acts on
            // the same Command instance that this property hands out.
            get => loadMyClientSessionsCommand ?? (loadMyClientSessionsCommand = new Command<string>(ExecuteLoadMyClientSessionsCommand));
        }
        /// <summary>
        /// Fetches up to 20 sessions from offset 0 for Member.Id, using the pending or completed
        /// service call chosen by instring, and appends them to OrderItems. An unknown key fetches
        /// nothing and counts as an empty result. Example: 12 rows returned into an empty list give
        /// OrderItems.Count and OrderItemsCount of 12 and set IsOrderItemsFetchedOnLoad.
        /// </summary>
        async void ExecuteLoadMyClientSessionsCommand(string instring)
        {
            // This guard sits outside the try, so returning here skips the finally and leaves
            // IsBusy as it is.
            if (IsBusy)
                return;

            IsBusy = true;
            LoadMyClientSessionsCommand.ChangeCanExecute();

            try
            {
                // This return is inside the try, so the finally still runs and releases IsBusy.
                if (!IsMoreOrderItemsExist)
                    return;

                ObservableCollection<obShoppingCart> OrderItemsTemp = new ObservableCollection<obShoppingCart>();
                if (instring == "ClientSessionsPending")
                {
                    OrderItemsTemp = new ObservableCollection<obShoppingCart>(await _DataService.ReadMyClientSessionsPending(Member.Id, 20, 0));
                }
                else if (instring == "ClientSessionsCompleted")
                {
                    OrderItemsTemp = new ObservableCollection<obShoppingCart>(await _DataService.ReadMyClientSessionsCompleted(Member.Id, 20, 0));
                }
                // An empty result marks the list as exhausted. Rows already in OrderItems stay.
                if (OrderItemsTemp.Count == 0)
                {
                    IsMoreOrderItemsExist = false;
                }
                else
                {
                    // Items are added one at a time to the existing collection instead of
                    // replacing it, so bindings keep the same instance and get one add
                    // notification per item.
                    foreach (var OrderItem in OrderItemsTemp)
                    {
                        OrderItems.Add(OrderItem);
                    }
                }
                OrderItemsCount = OrderItems.Count;
                if (!IsOrderItemsFetchedOnLoad)
                    IsOrderItemsFetchedOnLoad = true;

                return;
            }
            catch (Exception ex)
            {
                // Any exception, such as one from the data service or a null Member, is shown as
                // an alert with its message.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
                LoadMyClientSessionsCommand.ChangeCanExecute();
            }
        }

        Command redirectToReadingDetailsOrBillDetailsCommand;
        public Command RedirectToReadingDetailsOrBillDetailsCommand
        {
            get => redirectToReadingDetailsOrBillDetailsCommand ?? (redirectToReadingDetailsOrBillDetailsCommand = new Command<obShoppingCart>(ExecuteRedirectToReadingDetailsOrBillDetailsCommand));
        }


        /// <summary>
        /// Routes a tapped item by the current tab: the pending tab goes to the reading-details
        /// command, the completed tab to the billing command. If neither tab flag is set, nothing
        /// happens.
        /// </summary>
        async void ExecuteRedirectToReadingDetailsOrBillDetailsCommand(obShoppingCart _OrderItem)
        {
            RedirectToReadingDetailsOrBillDetailsCommand.ChangeCanExecute();
            try
            {
                if (IsTab1Selected)
                {
                    RedirectToReadingDetailsCommand.Execute(_OrderItem);                    
                }
                else if (IsTab2Selected)
                {
                    RedirectToBillingDetailCommand.Execute(_OrderItem);
                }
                
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                RedirectToReadingDetailsOrBillDetailsCommand.ChangeCanExecute();
            }
        }

        Command redirectToReadingDetailsCommand;
        public Command RedirectToReadingDetailsCommand
        {
            get => redirectToReadingDetailsCommand ?? (redirectToReadingDetailsCommand = new Command<obShoppingCart>(ExecuteRedirectToReadingDetailsCommand));
        }

        /// <summary>
        /// Shares IsBusy with the load and tab commands, so a tap while a list is loading is
        /// ignored. Any exception from navigation is dropped without a message.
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
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                IsBusy = false;
                RedirectToReadingDetailsCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Casts the application's MainPage to MasterDetailPage and pushes onto its Detail
        /// navigation stack. The new view model gets this view model's Navigation both as a
        /// constructor argument and through its property.
        /// </summary>
        async Task RedirectToReadingDetails(obShoppingCart _OrderItem)
        {
            await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PushAsync(new Pages.OrderReadingDetailsPage
            {
                BindingContext = new OrderReadingDetailsViewModel(Navigation, _OrderItem)
                {
                    Navigation = this.Navigation
                }
            });
        }
        
        Command redirectToBillingDetailCommand;
        public Command RedirectToBillingDetailCommand
        {
            get => redirectToBillingDetailCommand ?? (redirectToBillingDetailCommand = new Command<obShoppingCart>(ExecuteRedirectToBillingDetailCommand));
        }
        /// <summary>
        /// Rebuilds a BillingAccount from the billing fields on the cart item and opens the page
        /// that matches its reference type. A page opens only when RefId parses as a long greater
        /// than zero. For example, RefId "57" with type Order opens BillingDetailOrderPage, while
        /// "0" or a non-numeric RefId opens nothing. This command does not check IsBusy.
        /// </summary>
        public async void ExecuteRedirectToBillingDetailCommand(obShoppingCart _obShoppingCart)
        {
            try
            {
                BillingAccount _BillingAccount = new BillingAccount();
                _BillingAccount.RefId = _obShoppingCart.BillingRefId;
                _BillingAccount.RefTypeId = _obShoppingCart.BillingRefIdType;
                _BillingAccount.CreditINR = _obShoppingCart.BillingCreditINR;
                _BillingAccount.CreditUSD = _obShoppingCart.BillingCreditUSD;
                // A value that Convert cannot parse throws here and ends in the error alert in the
                // catch.
                _BillingAccount.AccountId = Convert.ToInt64(_obShoppingCart.ExpertAccountId);
                _BillingAccount.CreditDebitDate = Convert.ToDateTime(_obShoppingCart.BillingCreditDebitDate);

                long billableId = 0;
                bool isConvSuccessful = long.TryParse(_BillingAccount.RefId, out billableId);
                byte refTypeId = (byte)_BillingAccount.RefTypeId;

                if (isConvSuccessful)
                {
                    // POST and UNLISTED references open BillingDetailPage with
                    // isPostReferenceExits set to true.
                    if (billableId > 0 && (_BillingAccount.RefTypeId == BillingRefType.POST || _BillingAccount.RefTypeId == BillingRefType.UNLISTED))
                    {
                        bool isPostReferenceExits = true;
                        await ((Xamarin.Forms.MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail?.Navigation?.PushAsync(new BillingDetailPage
                        {
                            BindingContext = new BillingDetailViewModel(this.Navigation, _BillingAccount, isPostReferenceExits)
                            {
                                Navigation = this.Navigation
                            }
                        });
                    }
                    else if (billableId > 0 && _BillingAccount.RefTypeId == BillingRefType.Order)
                    {
                        // The cast throws if MainPage is not a MasterDetailPage, and that error is
                        // shown through the alert in the catch.
                        await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail?.Navigation?.PushAsync(new BillingDetailOrderPage
                        {
                            BindingContext = new BillingDetailOrderViewModel(this.Navigation, _BillingAccount, false, true)
                            {
                                Navigation = this.Navigation
                            }
                        });
                    }
                    else if (billableId > 0 && _BillingAccount.RefTypeId == BillingRefType.AD)
                    {
                        // The AD branch pushes the same page with the same flags as the Order
                        // branch.
                        await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail?.Navigation?.PushAsync(new BillingDetailOrderPage
                        {
                            BindingContext = new BillingDetailOrderViewModel(this.Navigation, _BillingAccount, false, true)
                            {
                                Navigation = this.Navigation
                            }
                        });
                    }
                }
                
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
        }

        public Command OnTabClickCommand
        {
            get => onTabClickCommand ?? (onTabClickCommand = new Command<string>(ExecuteOnTabClickCommand));
        }
        /// <summary>
        /// Switches tabs by setting the tab flags, reopening paging and emptying OrderItems from
        /// the end, so each removal raises a single notification without shifting later items. The
        /// reload runs in finally, after IsBusy is cleared, because LoadMyClientSessionsCommand
        /// returns at once while IsBusy is true. An unrecognised or null parameter changes nothing
        /// but still reloads the current tab.
        /// </summary>
        async void ExecuteOnTabClickCommand(string _commandparam)
        {
            // Returning here skips the finally, so a click during a load neither switches tabs nor
            // reloads.
            if (IsBusy)
                return;

            IsBusy = true;
            OnTabClickCommand.ChangeCanExecute();

            try
            {
                if (_commandparam.ToLower() == "tab1")
                {
                    // Reopening paging and clearing the fetched flag let the reload in finally
                    // start this tab from an empty list.
                    IsTab1Selected = true; IsTab2Selected = false; IsMoreOrderItemsExist = true; IsOrderItemsFetchedOnLoad = false;
                    for (int i = OrderItems.Count - 1; i >= 0; i--)
                    {
                        OrderItems.RemoveAt(i);
                    }
                }
                else if (_commandparam.ToLower() == "tab2")
                {
                    IsTab1Selected = false; IsTab2Selected = true; IsMoreOrderItemsExist = true; IsOrderItemsFetchedOnLoad = false;
                    for (int i = OrderItems.Count - 1; i >= 0; i--)
                    {
                        OrderItems.RemoveAt(i);
                    }
                }
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                IsBusy = false;
                OnTabClickCommand.ChangeCanExecute();
                
                // Runs whether the try returned or threw. The reload key follows whichever tab
                // flag is now set.
                if (IsTab1Selected)
                {
                    LoadMyClientSessionsCommand.Execute("ClientSessionsPending");                    
                }
                else if (IsTab2Selected)
                {
                    LoadMyClientSessionsCommand.Execute("ClientSessionsCompleted");
                }
            }
        }
        Command onTabClickCommand;
        #endregion
    }
}
