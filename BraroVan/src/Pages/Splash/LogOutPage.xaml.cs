/*
 * Code-behind for a compiled XAML page whose base binds it to LogOutViewModel.
 */
using BraroVan.ViewModels;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Splash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogOutPage : LogOutPageXaml
    {
        public LogOutPage()
        {
            // Builds the controls declared in the page's XAML; they don't exist before this call.
            InitializeComponent();
        }
    }
}
