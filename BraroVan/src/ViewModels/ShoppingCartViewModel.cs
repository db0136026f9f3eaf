/*
 * Drives a cart screen for one member. On construction it chains three service calls: mark the
 * cart as converted to an order, refresh it with recent prices, then read its items. Each call is
 * started from the previous one's finally block, and only when that step succeeded. Every command
 * shares the IsBusy check, so while one runs the others return at once, and each finally clears
 * IsBusy before starting the next step so the chain is not blocked by its own check. After a read
 * or a removal, the row count, the quantity sum and the INR/USD offer totals are recomputed and
 * pushed to the root page's cart badge.
 */
using System;
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BraroVan.Pages;
using Xamarin.Forms;
using BraroVan.Helpers;
using System.Linq;
using BraroVan.ViewModels.Base;

namespace BraroVan.ViewModels
{
    public class ShoppingCartViewModel : BaseViewModel
    {

        #region Public Property

        public string Name => "Cart";


        /// <summary>
        /// Hides the base Title with new. Reading it falls back to "Order Status" while the base
        /// value is null, and OnViewModelLoad sets "Shopping Cart", so a loaded view model shows
        /// that text instead.
        /// </summary>
        public new string Title
        {
            get { return base.Title ?? "Order Status"; }
            set { base.Title = value; }
        }


        private ObservableCollection<obShoppingCart> cartItems;
        /// <summary>
        /// The read command replaces the whole collection rather than editing it, so this setter's
        /// change notification is what lets bound lists see a new fetch. Item removal edits the
        /// existing collection in place and relies on ObservableCollection's own notifications.
        /// </summary>
        public ObservableCollection<obShoppingCart> CartItems
        {
            get { return cartItems; }
            set
            {
                cartItems = value;
                OnPropertyChanged("CartItems");
            }
        }



        private int cartItemsCount;
        /// <summary>
        /// Holds the number of rows in CartItems; CartItemsQuantityCount below holds the summed
        /// quantities instead. For example, two rows with quantities 1 and 3 give 2 here and 4
        /// there.
        /// </summary>
        public int CartItemsCount
        {
            get { return cartItemsCount; }
            set
            {
                cartItemsCount = value;
                OnPropertyChanged("CartItemsCount");
            }
        }

        private int cartItemsQuantityCount;
        public int CartItemsQuantityCount
        {
            get { return cartItemsQuantityCount; }
            set
            {
                cartItemsQuantityCount = value;
                OnPropertyChanged("CartItemsQuantityCount");
            }
        }


        private BillingAccountInfo catalogClientBillingAccountInfo;
        public BillingAccountInfo CatalogClientBillingAccountInfo
        {
            get { return catalogClientBillingAccountInfo; }
            set
            {
                catalogClientBillingAccountInfo = value;
                OnPropertyChanged("CatalogClientBillingAccountInfo");
            }
        }

        private bool isOrderItemsContainOnlyAddFunds;
        public bool IsOrderItemsContainOnlyAddFunds
        {
            get { return isOrderItemsContainOnlyAddFunds; }
            set
            {
                isOrderItemsContainOnlyAddFunds = value;
                OnPropertyChanged("IsOrderItemsContainOnlyAddFunds");
            }
        }

        private decimal fundsToProcessViaPGINR;
        public decimal FundsToProcessViaPGINR
        {
            get { return fundsToProcessViaPGINR; }
            set
            {
                fundsToProcessViaPGINR = value;
                OnPropertyChanged("FundsToProcessViaPGINR");
            }
        }

        private decimal fundsToProcessViaPGUSD;
        public decimal FundsToProcessViaPGUSD
        {
            get { return fundsToProcessViaPGUSD; }
            set
            {
                fundsToProcessViaPGUSD = value;
                OnPropertyChanged("FundsToProcessViaPGUSD");
            }
        }

        private decimal cartItemsOfferPriceINR;
        /// <summary>
        /// Holds the sum of each row's OfferPriceINR, not multiplied by Quantity, so rows at 100
        /// and 250 give 350 whatever their quantities. CartItemsOfferPriceUSD is built the same way
        /// from OfferPriceUSD.
        /// </summary>
        public decimal CartItemsOfferPriceINR
        {
            get { return cartItemsOfferPriceINR; }
            set
            {
                cartItemsOfferPriceINR = value;
                OnPropertyChanged("CartItemsOfferPriceINR");
            }
        }


        private decimal cartItemsOfferPriceUSD;
        public decimal CartItemsOfferPriceUSD
        {
            get { return cartItemsOfferPriceUSD; }
            set
            {
                cartItemsOfferPriceUSD = value;
                OnPropertyChanged("CartItemsOfferPriceUSD");
            }
        }


        private bool isSubTotalOrderItemsVisible;
        public bool IsSubTotalOrderItemsVisible
        {
            get { return isSubTotalOrderItemsVisible; }
            set
            {
                isSubTotalOrderItemsVisible = value;
                OnPropertyChanged("IsSubTotalOrderItemsVisible");
            }
        }

        private bool isGrandTotalVisible;
        public bool IsGrandTotalVisible
        {
            get { return isGrandTotalVisible; }
            set
            {
                isGrandTotalVisible = value;
                OnPropertyChanged("IsGrandTotalVisible");
            }
        }

        private bool isFundsToProcessViaPGVisible;
        public bool IsFundsToProcessViaPGVisible
        {
            get { return isFundsToProcessViaPGVisible; }
            set
            {
                isFundsToProcessViaPGVisible = value;
                OnPropertyChanged("IsFundsToProcessViaPGVisible");
            }
        }

        private bool isAllocateButtonVisible;
        public bool IsAllocateButtonVisible
        {
            get { return isAllocateButtonVisible; }
            set
            {
                isAllocateButtonVisible = value;
                OnPropertyChanged("IsAllocateButtonVisible");
            }
        }

        private bool isProceedToPayViaPGButtonVisible;
        public bool IsProceedToPayViaPGButtonVisible
        {
            get { return isProceedToPayViaPGButtonVisible; }
            set
            {
                isProceedToPayViaPGButtonVisible = value;
                OnPropertyChanged("IsProceedToPayViaPGButtonVisible");
            }
        }


        private bool allocateFundsCase;
        public bool AllocateFundsCase
        {
            get { return allocateFundsCase; }
            set
            {
                allocateFundsCase = value;
                OnPropertyChanged("AllocateFundsCase");
            }
        }

        private bool internetExceptionCaughtOnLoad;
        /// <summary>
        /// Set to true by the read and convert-to-order commands when the inner WebException is a
        /// connect or name-resolution failure. Nothing in this class sets it back to false, so it
        /// stays true after a later successful reload.
        /// </summary>
        public bool InternetExceptionCaughtOnLoad
        {
            get { return internetExceptionCaughtOnLoad; }
            set
            {
                internetExceptionCaughtOnLoad = value;
                OnPropertyChanged("InternetExceptionCaughtOnLoad");
            }
        }



        private bool isRemoveItemInCartViewVisible;
        public bool IsRemoveItemInCartViewVisible
        {
            get { return isRemoveItemInCartViewVisible; }
            set
            {
                isRemoveItemInCartViewVisible = value;
                OnPropertyChanged("IsRemoveItemInCartViewVisible");
            }
        }

        #endregion


        #region Services       
        private readonly IDataService _DataService;
        #endregion

        public EventAggregator eventAggregator;

        /// <summary>
        /// Holds the member whose cart every service call targets. It is fixed once in
        /// OnViewModelLoad and copied into each request's UserId.
        /// </summary>
        private string memberId;

        #region Constructor

        /// <summary>
        /// Stores the aggregator, builds its own data service and starts the same load chain as the
        /// other constructor.
        /// </summary>
        public ShoppingCartViewModel(EventAggregator eventAggregator,
                                     MainViewIconVisibility mvm,
                                     Member _targetMember) : base(null, null)
        {
            this.eventAggregator = eventAggregator;

            _DataService = new DataService();

            OnViewModelLoad(_targetMember);
        }


        /// <summary>
        /// Passes navigation to the base, builds its own data service and starts the load chain.
        /// </summary>
        public ShoppingCartViewModel(INavigation navigation,
                                     SessionRequestObject _sessionrequestobject = null,
                                     Member _targetMember = null) : base(navigation, null)
        {
            _DataService = new DataService();

            OnViewModelLoad(_targetMember);
        }

        /// <summary>
        /// Must run before any command, since every service call reads memberId. Executing
        /// UpdateCartConvertedToOrderCommand returns at its first await, so the constructor
        /// finishes while the convert, price-refresh and read steps carry on in order.
        /// </summary>
        private void OnViewModelLoad(Member _targetMember)
        {
            Title = "Shopping Cart";

            IsRemoveItemInCartViewVisible = true;

            /// if dont have targetmember id, use currect user
            if (_targetMember == null) {
                // With no target member, the id of App.member is used, so App.member must be set
                // before this view model is built.
                memberId = App.member.Id;
            } else {
                memberId = _targetMember.Id;
            }

            CartItemsCount = 0;
            UpdateCartConvertedToOrderCommand.Execute(null);
        }

        #endregion


        #region Commands

        ///////////////////////////////////  COMMANDS ///////////////////////////////////////////////// 


        private Command readCartItemsCommand;
        public Command ReadCartItemsCommand
        {
            get
            {
                return readCartItemsCommand ?? (readCartItemsCommand = new Command(ExecuteReadCartItemsCommand));
            }
        }

        /// <summary>
        /// Fetches the cart for memberId and replaces CartItems. IsCartItemsFetched is set only
        /// after the collection is assigned, so the finally block recomputes visibility and totals
        /// only when CartItems holds fresh data. On failure, the previous collection is left as it
        /// was.
        /// </summary>
        private async void ExecuteReadCartItemsCommand()
        {
            bool InternetExceptionCaught = false;
            bool IsCartItemsFetched = false;

            if (IsBusy)
            {
                return;
            }
            else
            {
                IsBusy = true;
                ReadCartItemsCommand.ChangeCanExecute();
            }

            try
            {

                IEnumerable<obShoppingCart> target = await _DataService.ReadCartItems(memberId);
                CartItems = new ObservableCollection<obShoppingCart>(target);
                IsCartItemsFetched = true;
                return;
            }
            catch (Exception ex)
            {
                // Only a WebException wrapped as the inner exception is examined. A connect or
                // name-resolution failure counts as offline and suppresses the alert, while any
                // other status or exception type shows ex.Message.
                if (ex.InnerException is System.Net.WebException)
                {
                    if (((System.Net.WebException)ex.InnerException).Status == System.Net.WebExceptionStatus.ConnectFailure || ((System.Net.WebException)ex.InnerException).Status == System.Net.WebExceptionStatus.NameResolutionFailure)
                    {
                        InternetExceptionCaught = true;
                    }
                }

                if (!InternetExceptionCaught)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
                }

                return;
            }
            finally
            {
                // The return statements in both try and catch still pass through here, so IsBusy
                // is always cleared, and the follow-up work runs only after a successful fetch.
                IsBusy = false;
                ReadCartItemsCommand.ChangeCanExecute();
                if (IsCartItemsFetched)
                {
                    HandleVisibility();

                    SyncCartItemsCountAndTotalPriceAfterFetchingCartItems();
                }

                if (InternetExceptionCaught)
                {
                    InternetExceptionCaughtOnLoad = true;
                }
            }
        }






        private Command updateCartWithRecentPriceCommand;
        public Command UpdateCartWithRecentPriceCommand
        {
            get
            {
                return updateCartWithRecentPriceCommand ?? (updateCartWithRecentPriceCommand = new Command(ExecuteUpdateCartWithRecentPriceCommand));
            }
        }

        /// <summary>
        /// Asks the service to refresh the member's cart with current prices, sending a cart object
        /// that carries only UserId. Any exception, including a network failure, is shown as an
        /// alert, and only a Success status leads to a re-read.
        /// </summary>
        private async void ExecuteUpdateCartWithRecentPriceCommand()
        {
            bool IsCartUpdatedWithRecentPrice = false;

            if (IsBusy)
            {
                return;
            }
            else
            {
                IsBusy = true;
                UpdateCartWithRecentPriceCommand.ChangeCanExecute();
            }

            try
            {
                var tc = new obShoppingCart();
                tc.UserId = memberId;

                var RetStatus = await _DataService.UpdateCartWithRecentPrice(tc);

                if (RetStatus.ReturnStatus == ReturnStatus.Success)
                    IsCartUpdatedWithRecentPrice = true;
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                // IsBusy must be false before ReadCartItemsCommand runs, or its IsBusy check would
                // make it return without fetching.
                IsBusy = false;
                UpdateCartWithRecentPriceCommand.ChangeCanExecute();

                if (IsCartUpdatedWithRecentPrice)
                    ReadCartItemsCommand.Execute(null); //Re-read Cart Items for Updated Price
            }
        }








        private Command updateCartConvertedToOrderCommand;
        public Command UpdateCartConvertedToOrderCommand
        {
            get
            {
                return updateCartConvertedToOrderCommand ?? (updateCartConvertedToOrderCommand = new Command(ExecuteUpdateCartConvertedToOrderCommand));
            }
        }

        /// <summary>
        /// First link of the load chain: it reports the member's cart as converted to an order,
        /// then on Success runs the price refresh, which in turn triggers the read. An exception or
        /// a non-Success status stops the chain there, so on first load CartItems stays null.
        /// </summary>
        private async void ExecuteUpdateCartConvertedToOrderCommand()
        {
            bool InternetExceptionCaught = false;
            bool IsCartToOrderUpdated = false;

            if (IsBusy)
            {
                return;
            }
            else
            {
                IsBusy = true;
                UpdateCartConvertedToOrderCommand.ChangeCanExecute();
            }

            try
            {
                var tc = new obShoppingCart();
                tc.UserId = memberId;

                var RetStatus = await _DataService.UpdateCartConvertedToOrder(tc);

                if (RetStatus.ReturnStatus == ReturnStatus.Success)
                    IsCartToOrderUpdated = true;
            }
            catch (Exception ex)
            {
                string message = ex.Message.ToString();

                if (ex.InnerException is System.Net.WebException)
                {
                    if (((System.Net.WebException)ex.InnerException).Status == System.Net.WebExceptionStatus.ConnectFailure || ((System.Net.WebException)ex.InnerException).Status == System.Net.WebExceptionStatus.NameResolutionFailure)
                    {
                        InternetExceptionCaught = true;
                    }
                }

                if (!InternetExceptionCaught)
                {
                    await Application.Current.MainPage.DisplayAlert("Error", message, "OK");
                }
            }
            finally
            {
                IsBusy = false;
                UpdateCartConvertedToOrderCommand.ChangeCanExecute();

                // Runs after IsBusy is cleared for the same reason as in the price refresh. The
                // next step starts only after this one's awaited call has finished, so the steps
                // of the chain never overlap.
                if (IsCartToOrderUpdated)
                    UpdateCartWithRecentPriceCommand.Execute(null); //Update Cart To Order With Recent Price, If Successful then Read Cart Items
                
                if (InternetExceptionCaught)
                {
                    InternetExceptionCaughtOnLoad = true;
                }
            }
        }





        /// <summary>
        /// Shows the subtotal block only when the cart has more than one row. Nothing in this class
        /// sets it back to false, so removing items down to one leaves it visible. It reads
        /// CartItems.Count, which is why it is called only after a successful fetch.
        /// </summary>
        private async void HandleVisibility()
        {

            if (CartItems.Count > 1)
            {
                IsSubTotalOrderItemsVisible = true;
            }
        }










        private Command redirectToReadingDetailsCommand;
        public Command RedirectToReadingDetailsCommand
        {
            get
            {
                return redirectToReadingDetailsCommand ?? (redirectToReadingDetailsCommand = new Command<obShoppingCart>(ExecuteRedirectToReadingDetailsCommand));
            }
        }

        /// <summary>
        /// Opens the reading-details page for a tapped cart row. RedirectToReadingDetails is async
        /// void and is not awaited, so IsBusy clears as soon as the push begins, and the empty
        /// catch only sees errors thrown before that method's first await.
        /// </summary>
        private async void ExecuteRedirectToReadingDetailsCommand(obShoppingCart _CartItem)
        {
            if (IsBusy)
            {
                return;
            }
            else
            {
                IsBusy = true;
                RedirectToReadingDetailsCommand.ChangeCanExecute();
            }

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

        private async void RedirectToReadingDetails(obShoppingCart _OrderItem, obShoppingCart _CartItem)
        {
            // The details view model receives no order item, the tapped cart item and true, and it
            // is given this view model's Navigation. The page itself is pushed onto the detail
            // navigation of the app's MainPage, which must be a MasterDetailPage for the cast to
            // succeed.
            var tempPage = new OrderReadingDetailsPage()
            {
                BindingContext = new OrderReadingDetailsViewModel(Navigation, _OrderItem, _CartItem, true)
                {
                    Navigation = this.Navigation
                }
            };

            var mp = (MasterDetailPage)Xamarin.Forms.Application.Current.MainPage;
            await mp.Detail.Navigation.PushAsync(tempPage);
        }








        private Command checkoutCommand;
        public Command CheckoutCommand
        {
            get
            {
                return checkoutCommand ?? (checkoutCommand = new Command<object>(ExecuteCheckoutCommand));
            }
        }

        /// <summary>
        /// Opens the transaction details page for checkout; the param value is not read. As with
        /// item taps, the redirect is not awaited, so IsBusy only covers the start of the push.
        /// </summary>
        private async void ExecuteCheckoutCommand(object param)
        {

            if (IsBusy)
            {
                return;
            }
            else
            {
                IsBusy = true;
                CheckoutCommand.ChangeCanExecute();
            }

            try
            {
                RedirectToTransDetailsPage(true);
            }
            catch (Exception)
            {
            }
            finally 
            {
                IsBusy = false;
                CheckoutCommand.ChangeCanExecute();
            }

        }






        private Command removeCartItemCommand;
        public Command RemoveCartItemCommand
        {
            get
            {
                return removeCartItemCommand ?? (removeCartItemCommand = new Command<obShoppingCart>(ExecuteRemoveCartItemCommand));
            }
        }

        /// <summary>
        /// Sends the tapped item, stamped with memberId, to the service. On Success it removes the
        /// same object from CartItems and recomputes counts and totals locally without fetching
        /// again. A non-Success status leaves the list untouched and shows nothing, and a null item
        /// throws when UserId is set, ending in the error alert.
        /// </summary>
        private async void ExecuteRemoveCartItemCommand(obShoppingCart inobj)
        {
            if (IsBusy)
            {
                return;
            }
            else
            {
                IsBusy = true;
                RemoveCartItemCommand.ChangeCanExecute();
            }

            try
            {
                inobj.UserId = memberId;

                var RetStatus = await _DataService.RemoveCartItem(inobj);
                if (RetStatus.ReturnStatus == ReturnStatus.Success)
                {
                    // remove item from list
                    CartItems.Remove(inobj);

                    SyncCartItemsCountAndTotalPriceAfterFetchingCartItems();
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
                RemoveCartItemCommand.ChangeCanExecute();
            }
        }









        /// <summary>
        /// Rebuilds the row count, the quantity sum and both currency totals from zero, so it can
        /// be called after any change to CartItems. Rows with Quantity 0 are changed to 1 in place
        /// before being summed, so quantities 0, 2 and 3 give CartItemsQuantityCount 6 and
        /// CartItemsCount 3.
        /// </summary>
        private async void SyncCartItemsCountAndTotalPriceAfterFetchingCartItems()
        {
            CartItemsCount = CartItems.Count();

            CartItemsQuantityCount = 0; // Re-initialize for Sum below

            CartItemsOfferPriceINR = 0;
            CartItemsOfferPriceUSD = 0;

            foreach (var childItem in CartItems)
            {
                CartItemsOfferPriceINR += childItem.OfferPriceINR;

                CartItemsOfferPriceUSD += childItem.OfferPriceUSD;

                if (childItem.Quantity == 0)
                {
                    childItem.Quantity = 1;
                }

                CartItemsQuantityCount += childItem.Quantity;
            }

            // The badge gets the quantity sum, not the row count. MainPage is cast to RootPage
            // here, while the page pushes cast it to MasterDetailPage, so both casts succeed only
            // if the main page is of both types.
            await ((RootPage)Application.Current.MainPage).UpdateBadgeValueCart(CartItemsQuantityCount);

        }



        /// <summary>
        /// Opens transaction details with only the checkout flag set; the three other arguments are
        /// null, so no cart data is passed through the constructor.
        /// </summary>
        private async void RedirectToTransDetailsPage(bool _checkOutFromShoppingCart)
        {
            var tempPage = new TransDetailsPage()
            {
                BindingContext = new TransDetailsViewModel(Navigation, null, null, null, _checkOutFromShoppingCart)
                {
                    Navigation = this.Navigation
                }
            };

            var mp = (MasterDetailPage)Application.Current.MainPage;
            await mp.Detail.Navigation.PushAsync(tempPage);
        }

        private async void UpdateCartItemsCountAsHint()
        {

        }


        #endregion Commands


        #region Services
        public async void GoToCartItemPage(obShoppingCart _orderItem)
        {

        }
        #endregion










    }
}
