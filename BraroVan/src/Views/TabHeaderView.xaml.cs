/*
 * Xamarin.Forms view code-behind whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabHeaderView : ContentView
    {

        public TabHeaderView()
        {
            // Loads the XAML-declared content; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
