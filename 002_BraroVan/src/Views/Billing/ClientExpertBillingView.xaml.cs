using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ModelsCommon.Responses;
using BraroVan.Accounts;
using BraroVan.Statics;
using ModelsCommon.Models;

namespace BraroVan.Views.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientExpertBillingView : NonPersistentSelectedItemListView
    {
        public ClientExpertBillingView()
        {
            // Loads the compiled XAML, including the row template and converters that the row
            // bindings use.
            InitializeComponent();
        }
    }
}
