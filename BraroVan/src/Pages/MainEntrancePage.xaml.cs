/*
 * Builds the compiled XAML entrance page and hides its navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class MainEntrancePage : MainEntrancePageXaml
    {
        public MainEntrancePage()
        {
            InitializeComponent();
            // This only has an effect while the page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
