/*
 * Code-behind for a transaction-details page whose compiled XAML is loaded by InitializeComponent;
 * the empty abstract base fixes the page's bound view model type as TransDetailsViewModel.
 */
using BraroVan.Models;
using BraroVan.Pages.Base;
using BraroVan.Statics;
using BraroVan.ViewModels;
using BraroVan.Views.Shopping;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransDetailsPage : TransDetailsPageXaml
    {
        public TransDetailsPage()
        {
            InitializeComponent();
        }
    }

    public abstract class TransDetailsPageXaml : ModelBoundContentPage<TransDetailsViewModel>
    {

    }
}
