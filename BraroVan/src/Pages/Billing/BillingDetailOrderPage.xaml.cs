/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillingDetailOrderPage : BillingDetailOrderPageXaml
    {
        public BillingDetailOrderPage()
        {
            // Builds the XAML layout; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
