/*
 * Declares the phone online-status page, tied to its view model through an abstract non-generic
 * base, with its XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Microsoft.AspNet.SignalR.Client;
using BraroVan.Models;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneOnlineStatusPage : PhoneOnlineStatusPageXaml
    {
        public PhoneOnlineStatusPage()
        {
            InitializeComponent();
        }
    }

    public abstract class PhoneOnlineStatusPageXaml : ModelBoundContentPage<PhoneOnlineStatusViewModel> { }
}
