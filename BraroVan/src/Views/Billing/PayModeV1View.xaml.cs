/*
 * Code-behind for a XAML view compiled at build time; its constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayModeV1View : NonPersistentSelectedItemListView
    {
        public PayModeV1View()
        {
            InitializeComponent();
        }
    }
}
