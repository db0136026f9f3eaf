/*
 * Password reset page whose layout is built by the compiled XAML that InitializeComponent loads.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Splash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgotPassPage : ForgotPassPageXaml
    {
        public ForgotPassPage()
        {
            InitializeComponent();
        }
    }
}
