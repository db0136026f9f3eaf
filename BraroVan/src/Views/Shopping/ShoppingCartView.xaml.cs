/*
 * Code-behind that builds this NonPersistentSelectedItemListView subclass from its compiled XAML
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Shopping
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingCartView:NonPersistentSelectedItemListView
    {
        public ShoppingCartView()
        {
            // Loads the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
