/*
 * Code-behind for a XAML-compiled view; its constructor only builds the layout declared in markup.
 */
using BraroVan.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Splash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPageN : SignInPageNXaml
    {
        public SignInPageN()
        {
            // Named XAML elements stay unset until this call creates them.
            this.InitializeComponent();
        }
    }
}
