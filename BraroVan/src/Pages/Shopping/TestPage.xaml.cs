/*
 * A XAML-compiled content page that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Shopping
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPage : ContentPage
    {
        public TestPage()
        {
            // Builds the XAML-declared controls; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
