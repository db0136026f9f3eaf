/*
 * Hosts a full-screen web view for a payment flow. The navigation bar is hidden, and both the
 * hardware back button and the view model's back event ask for confirmation before the page is
 * popped. Navigation events toggle the view model's IsNavigating flag. A navigation to the
 * order-status URL, compared without its query string and ignoring case, pushes an order-details
 * success page built from the view model's CatalogOrder.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Essentials;
using MzNotificationsModels;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebBrowserPage : WebBrowserPageXaml
    {
        public WebBrowserPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing the handler before adding it keeps repeated appearances from attaching it
            // twice, which would show the confirmation more than once.
            ViewModel.OnBackButtonClicked -= OnBackButtonClicked;
            ViewModel.OnBackButtonClicked += OnBackButtonClicked;
        }

        protected override void OnDisappearing()
        {
            // Detached here so a hidden page does not react to the view model's back event.
            ViewModel.OnBackButtonClicked -= OnBackButtonClicked;
            base.OnDisappearing();
        }

        /// <summary>
        /// Pops the page without animation only when the user answers Yes; No leaves the payment
        /// page open.
        /// </summary>
        async void OnBackButtonClicked()
        {
            var answer = await DisplayAlert("Confirm !!", "Payment Process is not completed. Are you sure you want to close?", "Yes", "No");
            if (answer)
                Navigation.PopAsync(false);
        }


        /// <summary>
        /// Returning true consumes the hardware back press, so only the confirmation dialog can
        /// close the page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            OnBackButtonClicked();
            return true;
        }


        async void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            var url = e.Url;
            Uri uri = new Uri(url);
            var baseURL = uri.GetLeftPart(System.UriPartial.Authority);

            if (baseURL.Contains(".shopportal.example") || baseURL.Contains(".paygate.example"))
            {
                // IsNavigating is set true only for the listed hosts, but webviewNavigated clears
                // it after any navigation.
                ViewModel.IsNavigating = true;
            }

            var fullUrl = url.Split('?')[0];
            fullUrl = fullUrl.ToLower();

            string successPaymentUrl, failedPaymentUrl, successfulOrderPlaceWebUrl;
            string successPaymentUrlSecured, failedPaymentUrlSecured, successfulOrderPlaceWebUrlSecured;

            successPaymentUrl = "http://www.shopportal.example/shopping/commerce/storeapp/paypaltranssucceed.aspx";
            failedPaymentUrl = "http://www.shopportal.example/shopping/commerce/storeapp/paypaltransfail.aspx";
            successfulOrderPlaceWebUrl = "http://www.shopportal.example/shopping/storeapp/checkorderstatus.aspx";

            successPaymentUrlSecured = "https://www.shopportal.example/shopping/commerce/storeapp/paypaltranssucceed.aspx";
            failedPaymentUrlSecured = "https://www.shopportal.example/shopping/commerce/storeapp/paypaltransfail.aspx";
            successfulOrderPlaceWebUrlSecured = "https://www.shopportal.example/shopping/storeapp/checkorderstatus.aspx";

            if (fullUrl == successPaymentUrl || fullUrl == successPaymentUrlSecured ||
                fullUrl == failedPaymentUrl || fullUrl == failedPaymentUrlSecured)
            {
            }
            else if (fullUrl == successfulOrderPlaceWebUrl || fullUrl == successfulOrderPlaceWebUrlSecured)
            {
                RedirectToOrderDetailsSuccessfulViewModel();
            }
        }

        void webviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            ViewModel.IsNavigating = false;
        }

        async void RedirectToOrderDetailsSuccessfulViewModel()
        {
            // Passes this page's Navigation both to the constructor and to the property, alongside
            // the current CatalogOrder.
            await Navigation.PushAsync(new OrderDetailsSuccessfulPage()
            {
                BindingContext = new OrderDetailsSuccessfulViewModel(Navigation, ViewModel.CatalogOrder, true, false, true, null, null)
                {
                    Navigation = Navigation
                }
            });
        }
    }

    public abstract class WebBrowserPageXaml : ModelBoundContentPage<WebBrowserViewModel>
    {

    }
}
