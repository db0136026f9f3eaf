/*
 * Constructs the home page. It first sets a connectivity handler, which shows connectivityStatus
 * only when there is no connection and a binding context exists. It then builds the XAML and binds
 * a new HomeNPageViewModel.
 */
using BraroVan.ViewModels.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Helpers;
using BraroVan.Models;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeNPage : HomeNPageXaml
    {
        public HomeNPage()
        {
            ConnectivityChanged = (o, e) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    connectivityStatus.IsVisible = !e.IsConnected && this.BindingContext != null;
                });
            };

            InitializeComponent();

            BindingContext = new HomeNPageViewModel();
        }
    }
}
