/*
 * Code-behind for a billing view that only builds its XAML layout, with compiled XAML, over its
 * base list view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Statics;

namespace BraroVan.Views.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientExpertBillingView : NonPersistentSelectedItemListView
    {
        public ClientExpertBillingView()
        {
            // Loads the controls declared in the paired XAML; skipping it leaves the page empty.
            InitializeComponent();
        }
    }
}
