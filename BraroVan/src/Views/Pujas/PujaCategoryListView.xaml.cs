/*
 * A XAML-defined list view, compiled at build time, that adds only markup loading to its
 * NonPersistentSelectedItemListView base.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Pujas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PujaCategoryListView : NonPersistentSelectedItemListView
    {
        public PujaCategoryListView()
        {
            // Builds the XAML-declared content; named elements from the markup are usable only
            // after this call.
            InitializeComponent();
        }
    }
}
