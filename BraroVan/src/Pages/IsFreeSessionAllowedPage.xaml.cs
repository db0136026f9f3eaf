/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time; construction only
 * loads that markup.
 */
namespace BraroVan.Pages
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IsFreeSessionAllowedPage : IsFreeSessionAllowedPageXaml
    {
        public IsFreeSessionAllowedPage()
        {
            // Builds the elements declared in the page's XAML, which do not exist before this
            // call.
            this.InitializeComponent();
        }
    }
}
