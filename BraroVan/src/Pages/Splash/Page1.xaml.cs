/*
 * Code-behind for a plain compiled XAML ContentPage with no view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Splash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Page1 : ContentPage
    {
        public Page1()
        {
            // Loads the XAML-declared layout into this page instance.
            InitializeComponent();
        }
    }
}
