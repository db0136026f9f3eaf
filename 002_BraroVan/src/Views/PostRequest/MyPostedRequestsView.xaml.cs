using BraroVan.ViewModels;
using BraroVan.VM;
using SolvabexQatar.Libraries;
using SolvabexQatarClassifiedAds.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Views;
using SolvabexQatar.Resx;
using BraroVan.CustomControls;

namespace BraroVan.Views.PostRequest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPostedRequestsView : NonPersistentSelectedItemListView
    {
        public MyPostedRequestsView()
        {
            // Row taps call OnRequestSelectedCommand on this list's BindingContext, so the host
            // must supply it.
            InitializeComponent();
        }
    }
}
