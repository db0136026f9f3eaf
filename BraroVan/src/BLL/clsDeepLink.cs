/*
 * Opens a page chosen either by a deep link value or by an order's payment status. The page is
 * pushed onto the Detail page's navigation stack, and only when the app's main page is a
 * MasterDetailPage. Both methods are async void, so callers start them and carry on without
 * awaiting. Each waits one second before checking the main page.
 */
using System; 
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroVan.Pages;
using BraroVan.Pages.Billing;
using BraroVan.ViewModels;
using BraroVan.Models;

namespace BraroVan.BLL
{
    public class clsDeepLink
    {
        public async void RequestFromDeepLink(DeepLink dl)
        {
            // The main page is checked after the delay; if it is not a MasterDetailPage by then,
            // nothing is pushed.
            await Task.Delay(1000);
            if(App.CurrentApp.MainPage is MasterDetailPage)
            {
                INavigation navi = ((MasterDetailPage)App.CurrentApp.MainPage).Detail.Navigation;
                // Deep link values other than Messages and ExpertEarnings push nothing.
                if (dl == DeepLink.Messages)
                {
                    await ((MasterDetailPage)App.CurrentApp.MainPage).Detail.Navigation.PushAsync(new MessagesPage() { BindingContext = new MessagesViewModel() { Navigation = ((MasterDetailPage)App.CurrentApp.MainPage).Detail.Navigation } });
                }
                else if (dl == DeepLink.ExpertEarnings)
                {
                    // The view model gets the same Detail navigation twice, as a constructor
                    // argument and through its Navigation property.
                    await ((MasterDetailPage)App.CurrentApp.MainPage).Detail.Navigation.PushAsync(new ExpertEarningsPage() { BindingContext = new ExpertEarningsViewModel(navi, false, null) { Navigation = navi } });
                }
            }
        }

        public async void RedirectToOrderStatusPage(obOrder obOrder)
        {
            await Task.Delay(1000);
            if (App.CurrentApp.MainPage is MasterDetailPage)
            {
                // Pending and Failed both open OrderDetailsPendingFailedPage; any other payment
                // status pushes nothing.
                if (obOrder.PaymentStatus == PaymentStatus.Successful)
                {
                    await ((MasterDetailPage)App.CurrentApp.MainPage).Detail.Navigation.PushAsync(new OrderDetailsSuccessfulPage() { BindingContext = new OrderDetailsSuccessfulViewModel(obOrder) });
                }
                else if (obOrder.PaymentStatus == PaymentStatus.Pending)
                {
                    await ((MasterDetailPage)App.CurrentApp.MainPage).Detail.Navigation.PushAsync(new OrderDetailsPendingFailedPage() { BindingContext = new OrderDetailsPendingFailedViewModel(obOrder) });
                }
                else if (obOrder.PaymentStatus == PaymentStatus.Failed)
                {
                    await ((MasterDetailPage)App.CurrentApp.MainPage).Detail.Navigation.PushAsync(new OrderDetailsPendingFailedPage() { BindingContext = new OrderDetailsPendingFailedViewModel(obOrder) });
                }
            }
        }
    }
}
