/*
 * Code-behind for a build-time-compiled XAML page whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.WebBrowser
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrowseWebPage : BrowseWebPageXaml
    {
        public BrowseWebPage()
        {
            // Creates the XAML-declared elements; without this call they are never built.
            InitializeComponent();
        }
    }
}
