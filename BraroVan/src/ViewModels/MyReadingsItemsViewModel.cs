/*
 * Drives a paged list of one member's readings. On construction it picks the member and asks the
 * data service to mark that member's cart as converted to an order. Only when that reports success
 * does it load the first page of either billed readings or pending items into CartItems. Later
 * page requests append to the same collection and use its current count as the offset. A shared
 * IsBusy flag makes the commands and navigation helpers return early while another holds it, and
 * connection or name-resolution failures raise InternetExceptionCaughtOnLoad. The remaining
 * methods push detail pages for a tapped item onto the Detail stack of the app's MasterDetailPage.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using BraroVan.classes;

using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System.Net;
using BraroVan.Pages.Shopping;		   
using BraroVan.Pages;
using BraroVan.Pages.Billing;
using BraroVan.Helpers;
using System.ComponentModel.Design;
using System.Net.Mail;
using BraroVan.Pages.Services;
using System.Runtime.CompilerServices;
using ImageCircle.Forms.Plugin.Abstractions;
using Application = Xamarin.Forms.Application;
using System.Resources;
using Xamarin.Essentials;

namespace BraroVan.ViewModels
{
    public class MyReadingsItemsViewModel : BaseViewModel
    {
        #region Properties

        public string Name => "MyReadings";		  
		/// <summary>
		/// Id of the member whose items are loaded. It is set once in OnViewModelLoad, from either
		/// the signed-in member or the member passed in, and is sent with every data-service
		/// request.
		/// </summary>
		string memberId;
        /// <summary>
        /// Each constructor creates a new DataService here, and every load and the cart-to-order
        /// update go through it.
        /// </summary>
        readonly IDataService _DataService;
        /// <summary>
        /// Only the first constructor assigns this field; with the other constructor it stays null.
        /// </summary>
        public EventAggregator eventAggregator;


        /// <summary>
        /// Hides the base Title so that reading it through this type falls back to "My Readings"
        /// while the base value is null; setting it still writes the base value.
        /// </summary>
        public new string Title
        {
            get
            {
                return base.Title ?? "My Readings";
            }
            set { base.Title = value; }
        }

        /// <summary>
        /// Backing list for the readings shown. The read commands append to this same instance
        /// rather than replacing it, so its count doubles as the paging offset.
        /// </summary>
        ObservableCollection<obShoppingCart> cartItems;
        public ObservableCollection<obShoppingCart> CartItems
        {
            get { return cartItems; }
            set
            {
                cartItems = value;
                OnPropertyChanged("CartItems");
            }
        }

        int cartItemsCount;
        public int CartItemsCount
        {
            get { return cartItemsCount; }
            set
            {
                cartItemsCount = value;
                OnPropertyChanged("CartItemsCount");
            }
        }

        int cartItemsQuantityCount;
        public int CartItemsQuantityCount
        {
            get { return cartItemsQuantityCount; }
            set
            {
                cartItemsQuantityCount = value;
                OnPropertyChanged("CartItemsQuantityCount");
            }
        }

        BillingAccountInfo catalogClientBillingAccountInfo;
        public BillingAccountInfo CatalogClientBillingAccountInfo
        {
            get { return catalogClientBillingAccountInfo; }
            set
            {
                catalogClientBillingAccountInfo = value;
                OnPropertyChanged("CatalogClientBillingAccountInfo");
            }
        }

        bool isOrderItemsContainOnlyAddFunds;
        public bool IsOrderItemsContainOnlyAddFunds
        {
            get { return isOrderItemsContainOnlyAddFunds; }
            set
            {
                isOrderItemsContainOnlyAddFunds = value;
                OnPropertyChanged("IsOrderItemsContainOnlyAddFunds");
            }
        }

        decimal fundsToProcessViaPGINR;
        public decimal FundsToProcessViaPGINR
        {
            get { return fundsToProcessViaPGINR; }
            set
            {
                fundsToProcessViaPGINR = value;
                OnPropertyChanged("FundsToProcessViaPGINR");
            }
        }

        decimal fundsToProcessViaPGUSD;
        public decimal FundsToProcessViaPGUSD
        {
            get { return fundsToProcessViaPGUSD; }
            set
            {
                fundsToProcessViaPGUSD = value;
                OnPropertyChanged("FundsToProcessViaPGUSD");
            }
        }

        decimal cartItemsOfferPriceINR;
        public decimal CartItemsOfferPriceINR
        {
            get { return cartItemsOfferPriceINR; }
            set
            {
                cartItemsOfferPriceINR = value;
                OnPropertyChanged("CartItemsOfferPriceINR");
            }
        }

        decimal cartItemsOfferPriceUSD;
        public decimal CartItemsOfferPriceUSD
        {
            get { return cartItemsOfferPriceUSD; }
            set
            {
                cartItemsOfferPriceUSD = value;
                OnPropertyChanged("CartItemsOfferPriceUSD");
            }
        }

        bool isSubTotalOrderItemsVisible;
        public bool IsSubTotalOrderItemsVisible
        {
            get { return isSubTotalOrderItemsVisible; }
            set
            {
                isSubTotalOrderItemsVisible = value;
                OnPropertyChanged("IsSubTotalOrderItemsVisible");
            }
        }

        bool isGrandTotalVisible;
        public bool IsGrandTotalVisible
        {
            get { return isGrandTotalVisible; }
            set
            {
                isGrandTotalVisible = value;
                OnPropertyChanged("IsGrandTotalVisible");
            }
        }

        bool isFundsToProcessViaPGVisible;
        public bool IsFundsToProcessViaPGVisible
        {
            get { return isFundsToProcessViaPGVisible; }
            set
            {
                isFundsToProcessViaPGVisible = value;
                OnPropertyChanged("IsFundsToProcessViaPGVisible");
            }
        }

        bool isAllocateButtonVisible;
        public bool IsAllocateButtonVisible
        {
            get { return isAllocateButtonVisible; }
            set
            {
                isAllocateButtonVisible = value;
                OnPropertyChanged("IsAllocateButtonVisible");
            }
        }

        bool isProceedToPayViaPGButtonVisible;
        public bool IsProceedToPayViaPGButtonVisible
        {
            get { return isProceedToPayViaPGButtonVisible; }
            set
            {
                isProceedToPayViaPGButtonVisible = value;
                OnPropertyChanged("IsProceedToPayViaPGButtonVisible");
            }
        }

        bool allocateFundsCase;
        public bool AllocateFundsCase
        {
            get { return allocateFundsCase; }
            set
            {
                allocateFundsCase = value;
                OnPropertyChanged("AllocateFundsCase");
            }
        }

        /// <summary>
        /// Latched flag. Any of the three loading commands sets it to true when a failure's inner
        /// exception is a WebException with ConnectFailure or NameResolutionFailure. Nothing in
        /// this class sets it back to false, so it stays true after a later successful load.
        /// </summary>
        bool internetExceptionCaughtOnLoad;
        public bool InternetExceptionCaughtOnLoad
        {
            get { return internetExceptionCaughtOnLoad; }
            set
            {
                internetExceptionCaughtOnLoad = value;
                OnPropertyChanged("InternetExceptionCaughtOnLoad");
            }
        }

        /// <summary>
        /// This flag and IsPendingOrdersTabSelected are set as an opposite pair in OnViewModelLoad,
        /// driven by ShowPendingItemsOnLoad.
        /// </summary>
        bool isMyOrdersTabSelected;
        public bool IsMyOrdersTabSelected
        {
            get { return isMyOrdersTabSelected; }
            set
            {
                isMyOrdersTabSelected = value;
                OnPropertyChanged("IsMyOrdersTabSelected");
            }
        }

        bool isPendingOrdersTabSelected;
        public bool IsPendingOrdersTabSelected
        {
            get { return isPendingOrdersTabSelected; }
            set
            {
                isPendingOrdersTabSelected = value;
                OnPropertyChanged("IsPendingOrdersTabSelected");
            }
        }

        bool isTabHeaderVisible;
        public bool IsTabHeaderVisible
        {
            get { return isTabHeaderVisible; }
            set
            {
                isTabHeaderVisible = value;
                OnPropertyChanged("IsTabHeaderVisible");
            }
        }

        /// <summary>
        /// Decides at load time which list is fetched after the cart update succeeds and which tab
        /// starts selected; false means billed readings and the My Orders tab.
        /// </summary>
        bool showPendingItemsOnLoad;
        public bool ShowPendingItemsOnLoad
        {
            get { return showPendingItemsOnLoad; }
            set
            {
                showPendingItemsOnLoad = value;
                OnPropertyChanged("ShowPendingItemsOnLoad");
            }
        }

        #endregion

        /// <summary>
        /// Stores the event aggregator, then runs the same load sequence as the other constructor.
        /// Passing _targetMemberByAd loads that member's items instead of the signed-in member's.
        /// </summary>
        public MyReadingsItemsViewModel(EventAggregator eventAggregator, MainViewIconVisibility mvm, bool _ShowPendingItemsOnLoad = false, Member _targetMemberByAd = null) : base(null, null)
        {
            this.eventAggregator = eventAggregator;
            _DataService = new DataService();
            ShowPendingItemsOnLoad = _ShowPendingItemsOnLoad;
            OnViewModelLoad(_targetMemberByAd);
        }

        /// <summary>
        /// Same load sequence as the other constructor, but eventAggregator is left null.
        /// </summary>
        public MyReadingsItemsViewModel(bool _ShowPendingItemsOnLoad = false, Member _targetMemberByAd = null) : base(null, null)
        {
            _DataService = new DataService();
            ShowPendingItemsOnLoad = _ShowPendingItemsOnLoad;
            OnViewModelLoad(_targetMemberByAd);
        }

        /// <summary>
        /// Order matters here: CartItems must exist and memberId must be set before the update
        /// command runs, because its success path immediately reads a page using CartItems.Count
        /// and memberId.
        /// </summary>
        private void OnViewModelLoad(Member _targetMemberByAd = null)
        {
            Title = "My Readings";
            IsTabHeaderVisible = true;

            if (ShowPendingItemsOnLoad)
            {
                IsMyOrdersTabSelected = false;
                IsPendingOrdersTabSelected = true;
            }
            else
            {
                IsMyOrdersTabSelected = true;
                IsPendingOrdersTabSelected = false;
            }

            CartItems = new ObservableCollection<obShoppingCart>();

            // With no target member it falls back to App.member, which must then be non-null or
            // this line throws.
            if (_targetMemberByAd == null)
            {
                memberId = App.member.Id;
            }
            else
            {
                memberId = _targetMemberByAd.Id;
            }

            // Starts the load chain. The handler is async void, so the constructor returns before
            // any data arrives.
            UpdateCartConvertedToOrderCommand.Execute(null);
        }

        /// <summary>
        /// The command is created lazily once, so ChangeCanExecute and Execute always act on the
        /// same instance.
        /// </summary>
        public Command ReadMyReadingsAndItemsBilledCommand => readMyReadingsAndItemsBilledCommand ?? (readMyReadingsAndItemsBilledCommand = new Command(ExecuteReadMyReadingsAndItemsBilledCommand));
        Command readMyReadingsAndItemsBilledCommand;
        /// <summary>
        /// Loads the next page of billed readings and appends it to CartItems.
        /// </summary>
        async void ExecuteReadMyReadingsAndItemsBilledCommand()
        {
            bool InternetExceptionCaught = false;

            // Returns at once while any other command holds IsBusy, so an overlapping tap or load
            // is dropped rather than queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            ReadMyReadingsAndItemsBilledCommand.ChangeCanExecute();

            try
            {
                // Each call asks for 15 items, starting at the number already shown. With 30 rows
                // loaded the offset is 30, so repeated calls walk through the list page by page.
                // Convert.ToInt16 throws once the count passes 32767, and the catch below absorbs
                // that exception.
                byte PageLoadCount = 15;
                short Offset = Convert.ToInt16(CartItems.Count);
                var myReadings = await _DataService.ReadMyReadingsAndItemsBilled(memberId, PageLoadCount, Offset);
                // A null result leaves the list unchanged. Items are added one by one so the bound
                // view receives add notifications on the existing collection.
                if (myReadings != null)
                {
                    var CartItemsTemp = new ObservableCollection<obShoppingCart>(myReadings);
                    foreach (var _entity in CartItemsTemp)
                    {
                        CartItems.Add(_entity);
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception is swallowed. A failure is remembered as a connection problem
                // only when its inner exception is a WebException with ConnectFailure or
                // NameResolutionFailure; a WebException thrown directly does not count.
                if (e.InnerException is WebException webex)
                {
                    if (webex.Status == WebExceptionStatus.ConnectFailure || webex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        InternetExceptionCaught = true;
                    }
                }
            }
            finally
            {
                // IsBusy is cleared in finally so that a failed load does not leave every other
                // command blocked.
                IsBusy = false;
                ReadMyReadingsAndItemsBilledCommand.ChangeCanExecute();

                if (InternetExceptionCaught)
                {
                    InternetExceptionCaughtOnLoad = true;
                }
            }
        }

        public Command ReadPendingItemsCommand => readPendingItemsCommand ?? (readPendingItemsCommand = new Command(ExecuteReadPendingItemsCommand));
        Command readPendingItemsCommand;
        /// <summary>
        /// Same paging logic as the billed-readings loader, but against the pending-items call.
        /// Both append to the one CartItems list, so the offset counts whatever is already in it.
        /// </summary>
        async void ExecuteReadPendingItemsCommand()
        {
            bool InternetExceptionCaught = false;

            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            ReadPendingItemsCommand.ChangeCanExecute();

            try
            {
                byte PageLoadCount = 15;
                short Offset = Convert.ToInt16(CartItems.Count);
                var myReadings = await _DataService.ReadPendingItems(memberId, PageLoadCount, Offset);
                if (myReadings != null)
                {
                    var CartItemsTemp = new ObservableCollection<obShoppingCart>(myReadings);
                    foreach (var _entity in CartItemsTemp)
                    {
                        CartItems.Add(_entity);
                    }
                }
            }
            catch (Exception e)
            {
                if (e.InnerException is WebException webex)
                {
                    if (webex.Status == WebExceptionStatus.ConnectFailure || webex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        InternetExceptionCaught = true;
                    }
                }
            }
            finally
            {
                IsBusy = false;
                ReadPendingItemsCommand.ChangeCanExecute();

                if (InternetExceptionCaught)
                {
                    InternetExceptionCaughtOnLoad = true;
                }
            }
        }

        /// <summary>
        /// Only Expert and Service items navigate, and both go to the same cart order item page;
        /// other item types do nothing. The helper is async void and is not awaited, so IsBusy is
        /// released once the push has started.
        /// </summary>
        public async Task RedirectToCartDetailsPage(obShoppingCart obj)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {

                if (obj.ItemIdType == ShoppingCartItemIdType.Expert)
                {
                    RedirectToCartOrderItemPage(obj);
                }
                else if (obj.ItemIdType == ShoppingCartItemIdType.Service)
                {
                    RedirectToCartOrderItemPage(obj);
                }


            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }

        }

        /// <summary>
        /// Requires Application.Current.MainPage to be a MasterDetailPage; otherwise the as-cast
        /// gives null and this line throws. The push goes through the Detail stack, while the new
        /// view model receives this view model's Navigation.
        /// </summary>
        async void RedirectToCartOrderItemPage(obShoppingCart obj)
        {
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new CartOrderItemNPage()
            {
                BindingContext = new CartOrderItemNViewModel(obj)
                {
                    Navigation = Navigation
                }
            });
        }

        public Command UpdateCartConvertedToOrderCommand => updateCartConvertedToOrderCommand ?? (updateCartConvertedToOrderCommand = new Command(ExecuteUpdateCartConvertedToOrderCommand));
        Command updateCartConvertedToOrderCommand;
        /// <summary>
        /// Asks the service to mark the member's cart as turned into an order, then loads the first
        /// page only when the reply is Success.
        /// </summary>
        async void ExecuteUpdateCartConvertedToOrderCommand()
        {
            bool InternetExceptionCaught = false;
            bool IsCartToOrderUpdated = false;

            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            UpdateCartConvertedToOrderCommand.ChangeCanExecute();

            try
            {
                // Only UserId is filled in on the request object.
                var reqObj = new obShoppingCart();
                reqObj.UserId = memberId;
                var respObj = await _DataService.UpdateCartConvertedToOrder(reqObj);
                // A null response makes this line throw, and the catch swallows it, so no list
                // loads.
                if (respObj.ReturnStatus == ReturnStatus.Success)
                {
                    IsCartToOrderUpdated = true;
                }
            }
            catch (Exception e)
            {
                if (e.InnerException is WebException webex)
                {
                    if (webex.Status == WebExceptionStatus.ConnectFailure || webex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        InternetExceptionCaught = true;
                    }
                }
            }
            finally
            {
                // IsBusy is released before chaining because the read commands return immediately
                // while it is true; chaining first would skip the load.
                IsBusy = false;
                UpdateCartConvertedToOrderCommand.ChangeCanExecute();

                // A non-Success reply or any exception leaves CartItems empty, and no reload is
                // attempted here.
                if (IsCartToOrderUpdated)
                {
                    if (ShowPendingItemsOnLoad)
                    {
                        ReadPendingItemsCommand.Execute(null);
                    }
                    else
                    {
                        ReadMyReadingsAndItemsBilledCommand.Execute(null);
                    }
                }
                if (InternetExceptionCaught)
                {
                    InternetExceptionCaughtOnLoad = true;
                }
            }
        }

        /// <summary>
        /// Typed command: the bound CommandParameter must be an obShoppingCart, which becomes the
        /// cart item passed to the details page.
        /// </summary>
        public Command RedirectToReadingDetailsCommand => redirectToReadingDetailsCommand ?? (redirectToReadingDetailsCommand = new Command<obShoppingCart>(ExecuteRedirectToReadingDetailsCommand));
        Command redirectToReadingDetailsCommand;
        async void ExecuteRedirectToReadingDetailsCommand(obShoppingCart _CartItem)
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            RedirectToReadingDetailsCommand.ChangeCanExecute();

            try
            {
                // The order item argument is passed as null. The call is async void, so IsBusy
                // below is released once the push begins, not when it ends.
                RedirectToReadingDetails(null, _CartItem);
            }
            catch (Exception)
            {
                
            }

            // These lines are not in a finally block, but the catch above swallows everything, so
            // they are still reached after a failure.
            IsBusy = false;
            RedirectToReadingDetailsCommand.ChangeCanExecute();
        }

        async void RedirectToReadingDetails(obShoppingCart _OrderItem, obShoppingCart _CartItem)
        {
            // Same MasterDetailPage requirement as RedirectToCartOrderItemPage.
            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new OrderReadingDetailsPage()
            {
                BindingContext = new OrderReadingDetailsViewModel(Navigation, _OrderItem, _CartItem, true)
                {
                    Navigation = Navigation
                }
            });
        }

        /// <summary>
        /// Unlike the commands above, this method neither checks nor sets IsBusy. Any conversion or
        /// navigation exception is swallowed and nothing is shown.
        /// </summary>
        public async void ExecuteRedirectToBillingDetailCommand(obShoppingCart _obShoppingCart)
        {
            try
            {
                var request = new BillingAccount();
                // Convert.ToInt64 and Convert.ToDateTime throw on text they cannot parse, which
                // ends the method in the catch with no navigation.
                request.AccountId = Convert.ToInt64(_obShoppingCart.ClientAccountId);
                request.CreditDebitDate = Convert.ToDateTime(_obShoppingCart.CreatedOn);
                request.RefId = _obShoppingCart.BillingRefId;
                request.RefTypeId = _obShoppingCart.BillingRefIdType;

                Int64 refIdLng = 0;
                // Navigation happens only when RefId parses as a positive long: "1205" proceeds,
                // while "0", a negative value or non-numeric text does nothing.
                bool isValidLong = Int64.TryParse(request.RefId, out refIdLng);

                if (isValidLong && refIdLng > 0)
                {
                    // Transaction, open-order and pending references all open the same billing
                    // detail page with identical arguments. A reference type not matched by any
                    // branch below opens nothing.
                    if (request.RefTypeId == BillingRefType.TransactionRef)
                    {
                        await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailPage()
                        {
                            BindingContext = new BillingDetailViewModel(Navigation, request, false, null)
                            {
                                Navigation = Navigation
                            }
                        });
                    }
                    else if (request.RefTypeId == BillingRefType.QOpenOrderRef)
                    {
                        await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailPage()
                        {
                            BindingContext = new BillingDetailViewModel(Navigation, request, false, null)
                            {
                                Navigation = Navigation
                            }
                        });
                    }
                    else if (request.RefTypeId == BillingRefType.QPendingRef)
                    {
                        await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailPage()
                        {
                            BindingContext = new BillingDetailViewModel(Navigation, request, false, null)
                            {
                                Navigation = Navigation
                            }
                        });
                    }
                    else if (request.RefTypeId == BillingRefType.QOrderRef)
                    {
                        // Order references split by item type. iWish and iAd orders get the order
                        // billing page; every other item type opens the cart order item page built
                        // from the original cart entry.
                        if (_obShoppingCart.ItemIdType == ShoppingCartItemIdType.iWishOrder || _obShoppingCart.ItemIdType == ShoppingCartItemIdType.iAdOrder)
                        {
                            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new BillingDetailOrderPage()
                            {
                                BindingContext = new BillingDetailOrderViewModel(Navigation, request, true, false, null)
                                {
                                    Navigation = Navigation
                                }
                            });
                        }
                        else
                        {
                            await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync(new CartOrderItemNPage()
                            {
                                BindingContext = new CartOrderItemNViewModel(_obShoppingCart)
                                {
                                    Navigation = Navigation
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
