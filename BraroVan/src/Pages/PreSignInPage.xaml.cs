/*
 * Code-behind for the pre-sign-in page; the XamlCompilation attribute compiles its markup at build
 * time.
 */
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreSignInPage : PreSignInPageXaml
    {
        public PreSignInPage()
        {
            InitializeComponent();
        }
    }
}
