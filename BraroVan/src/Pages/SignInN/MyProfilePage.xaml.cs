/*
 * Code-behind for a XAML-compiled Xamarin.Forms page whose constructor only builds the UI declared
 * in markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Helpers;

namespace BraroVan.Pages.SignInN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyProfilePage : MyProfilePageXaml
    {
        public MyProfilePage()
        {
            // Builds the XAML-declared elements, so they exist before any later constructor code
            // uses them.
            InitializeComponent();
        }
    }
}
