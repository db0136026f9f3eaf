/*
 * Page whose constructor only builds its XAML-defined layout, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Call
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmPhoneNoPage : ConfirmPhoneNoPageXaml
    {
        public ConfirmPhoneNoPage()
        {
            // Builds the controls declared in XAML, so they exist before anything uses them.
            InitializeComponent();
        }
    }
}
