/*
 * Loads the subscriber details of either an order item or a shopping-cart item from the data
 * service and exposes them for display, with an optional edit path. Each constructor fixes
 * memberId and the item, then starts the matching read command: the order read starts at once, the
 * cart read once after a 50 ms timer. Both reads share the base IsBusy gate and swallow
 * exceptions. When nothing was fetched, each shows one error alert after IsBusy has been cleared.
 * Edit pushes a message form carrying the loaded details, and Close pops the current Detail page
 * without animation.
 */
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System;
using Xamarin.Forms;
using static BraroVan.classes.EventAggregator;
using BraroVan.classes;

namespace BraroVan.ViewModels
{
    public class OrderReadingDetailsViewModel : BaseViewModel
    {
        readonly IDataService _DataService;
        public string Name => "Order Reading Details";
        //Extra
        public EventAggregator eventAggregator;

        #region Public Properties

        obShoppingCart catalogOrderItem;
        public obShoppingCart CatalogOrderItem
        {
            get { return catalogOrderItem; }
            set
            {
                catalogOrderItem = value;
                OnPropertyChanged(nameof(CatalogOrderItem));
            }
        }

        obShoppingCart catalogCartItem;
        public obShoppingCart CatalogCartItem
        {
            get { return catalogCartItem; }
            set
            {
                catalogCartItem = value;
                OnPropertyChanged(nameof(CatalogCartItem));
            }
        }

        ShoppingPersonBasicDetails orderReadingDetails;
        public ShoppingPersonBasicDetails OrderReadingDetails
        {
            get { return orderReadingDetails; }
            set
            {
                orderReadingDetails = value;
                OnPropertyChanged(nameof(OrderReadingDetails));
            }
        }

        bool isEditButtonVisible;
        public bool IsEditButtonVisible
        {
            get { return isEditButtonVisible; }
            set
            {
                isEditButtonVisible = value;
                OnPropertyChanged(nameof(IsEditButtonVisible));
            }
        }

        #endregion

        /// <summary>
        /// Member whose reading details are read; the first constructor always uses the signed-in
        /// member, and the second may use a target member.
        /// </summary>
        string memberId;
        //Constructor
        public OrderReadingDetailsViewModel(INavigation navigation, obShoppingCart _OrderItem , obShoppingCart _CartItem = null, bool _IsEditAllowed = false) : base(navigation)
        {
            try
            {
                Navigation = navigation;

                Title = "Subscriber Details";

                _DataService = new DataService();

                memberId = App.member.Id;

                IsEditButtonVisible = _IsEditAllowed;

                if (_OrderItem != null)
                {
                    CatalogOrderItem = _OrderItem;                    

                    // Execute starts the async void read, which returns at its first await, so
                    // construction finishes before the details arrive.
                    ReadOrderReadingDetailsCommand.Execute(null);
                }
                else if (_CartItem != null)
                {
                    CatalogCartItem = _CartItem;

                    // The callback returns false, so the timer fires once and the cart read runs a
                    // single time, 50 ms later on the UI thread, after the constructor has
                    // returned.
                    Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
                    {
                        ReadCartReadingDetailsCommand.Execute(null);
                        return false;
                    });
                }
            }
            catch(Exception ex)
            {
                ex.Message.ToString();
            }
        }



        /// <summary>
        /// Used from an order bill: reads the order item's reading details, for the target member
        /// when one is given (admin), else for the signed-in member. Editing is not offered.
        /// </summary>
        public OrderReadingDetailsViewModel(INavigation navigation, Member _targetMember, obShoppingCart _objOrderItem, bool _IsModeRefereshCCModelFromServer) : base(navigation)
        {
            Navigation = navigation;
            Title = "Subscriber Details";
            _DataService = new DataService();
            // A target member whose Id is null or empty counts as not given, so the signed-in
            // member's Id is used.
            memberId = (_targetMember != null && !string.IsNullOrEmpty(_targetMember.Id)) ? _targetMember.Id : App.member.Id;
            IsEditButtonVisible = false;
            if (_objOrderItem != null)
            {
                CatalogOrderItem = _objOrderItem;
                ReadOrderReadingDetailsCommand.Execute(null);
            }
        }
        

        #region ReadOrderReadingDetailsCommand
        Command readOrderReadingDetailsCommand;
        public Command ReadOrderReadingDetailsCommand =>
               readOrderReadingDetailsCommand ??
               (readOrderReadingDetailsCommand =
               new Command(ExecuteReadOrderReadingDetailsCommand));

        /// <summary>
        /// Reads the reading details of CatalogOrderItem for memberId; on any failure
        /// OrderReadingDetails keeps its previous value and the alert below is shown.
        /// </summary>
        async void ExecuteReadOrderReadingDetailsCommand()
        {
            bool IsReadingDetailsFetched = false;
            if (IsBusy)
                return;

            IsBusy = true;
            ReadOrderReadingDetailsCommand.ChangeCanExecute();
            try
            {
                var _orderReadingDetails = new ShoppingPersonBasicDetails();


                _orderReadingDetails = await _DataService.ReadOrderReadingDetails(memberId, CatalogOrderItem.Id);
                
                OrderReadingDetails = _orderReadingDetails;

                IsReadingDetailsFetched = true;
            }
            catch (Exception ex)
            {
                
            }

            IsBusy = false;
            ReadOrderReadingDetailsCommand.ChangeCanExecute();

            // The alert is awaited only after IsBusy is cleared, so the gate does not block
            // another read while the alert is open.
            if (!IsReadingDetailsFetched)
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Unable to load the reading details. Please try again.", "OK");
        }
        #endregion

        #region ReadCartReadingDetailsCommand
        Command readCartReadingDetailsCommand;
        public Command ReadCartReadingDetailsCommand =>
               readCartReadingDetailsCommand ??
               (readCartReadingDetailsCommand =
               new Command(ExecuteReadCartReadingDetailsCommand));

        /// <summary>
        /// Same flow as the order read, but for CatalogCartItem, through ReadCartReadingDetails.
        /// </summary>
        async void ExecuteReadCartReadingDetailsCommand()
        {
            bool IsReadingDetailsFetched = false;
            if (IsBusy)
                return;

            IsBusy = true;
            ReadCartReadingDetailsCommand.ChangeCanExecute();
            try
            {
                var _orderReadingDetails = new ShoppingPersonBasicDetails();


                _orderReadingDetails = await _DataService.ReadCartReadingDetails(memberId, CatalogCartItem.Id);

                OrderReadingDetails = _orderReadingDetails;

                IsReadingDetailsFetched = true;
            }
            catch (Exception ex)
            {
                
            }

            IsBusy = false;
            ReadCartReadingDetailsCommand.ChangeCanExecute();

            if (!IsReadingDetailsFetched)
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Unable to load the reading details. Please try again.", "OK");
        }
        #endregion

        #region EditDetailsCommand
        Command editDetailsCommand;
        public Command EditDetailsCommand =>
               editDetailsCommand ??
               (editDetailsCommand =
               new Command<object>(ExecuteEditDetailsCommand));

        /// <summary>
        /// Pushes the message form with the current details and CatalogCartItem, which is null when
        /// this view model was built for an order item.
        /// </summary>
        async void ExecuteEditDetailsCommand(object parameters)
        {
            var orderReadingDetails = OrderReadingDetails;

            await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PushAsync(
                            new MessageFormPage()
                            {
                                BindingContext = new MessageFormViewModel(Navigation, null, CatalogCartItem, orderReadingDetails) { Navigation = Navigation }
                            }

                         );
        }
        #endregion

        #region CloseDetailsCommand
        Command closeDetailsCommand;
        public Command CloseDetailsCommand =>
               closeDetailsCommand ??
               (closeDetailsCommand =
               new Command<object>(ExecuteCloseDetailsCommand));

        /// <summary>
        /// Pops from the master-detail Detail stack rather than from the Navigation passed to the
        /// constructor.
        /// </summary>
        async void ExecuteCloseDetailsCommand(object parameters)
        {
            await ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.PopAsync(false);
        }
        #endregion
    }
}
