/*
 * XAML code-behind whose only behavior is building its markup-defined UI on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrdersView : NonPersistentSelectedItemListView
    {
        public MyOrdersView ()
        {
            // Builds the XAML-declared elements, so named controls stay null until this call runs.
            InitializeComponent ();
        }
    }
}
