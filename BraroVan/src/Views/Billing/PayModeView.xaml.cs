/*
 * Code-behind for a ListView whose content is declared in paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Controls;


namespace BraroVan.Views.Billing
{
    public partial class PayModeView : ListView
    {
        
        public PayModeView()
        {
            // Builds the XAML-declared content; members defined there are unset until this runs.
            InitializeComponent();
        }
    }
}
