/*
 * Code-behind for a page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using BraroVan.Helpers;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.About
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUsHomePage : AboutUsHomePageXaml
    {
        /// <summary>
        /// Creates the page's controls from its XAML markup.
        /// </summary>
        public AboutUsHomePage() => InitializeComponent();
    }
}
