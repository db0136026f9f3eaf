/*
 * Code-behind for a view whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace BraroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyClientSessionsView : NonPersistentSelectedItemListView
    {
        public MyClientSessionsView()
        {
            // Builds the XAML-defined controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
