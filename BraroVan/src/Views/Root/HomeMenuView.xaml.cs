/*
 * Code-behind for a list view whose paired XAML markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Root
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeMenuView : NonPersistentSelectedItemListView
    {
        public HomeMenuView()
        {
            // Builds the controls declared in the paired XAML.
            InitializeComponent();
        }
    }
}
