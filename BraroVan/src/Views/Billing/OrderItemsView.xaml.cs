/*
 * Code-behind for a XAML list view; its constructor loads the compiled markup.
 */
using BraroVan.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderItemsView : NonPersistentSelectedItemListView
    {
        public OrderItemsView()
        {
            // Builds the XAML-defined content; elements named in the markup are null until this
            // runs.
            InitializeComponent();
        }

    }
}
