/*
 * Code-behind for a XAML-defined page whose list behavior comes from
 * NonPersistentSelectedItemListView; it only loads its markup.
 */
using System.Diagnostics.CodeAnalysis;
using BraroVan.Helpers;
using BraroVan.Services;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientBillingView : NonPersistentSelectedItemListView
    {
        public ClientBillingView()
        {
            // Builds the controls declared in the paired XAML, so named elements are null until
            // this runs.
            InitializeComponent();
        }
    }
}
