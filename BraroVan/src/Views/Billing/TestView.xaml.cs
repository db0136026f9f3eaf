/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Billing
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestView : ContentView
    {
        public TestView()
        {
            // Creates the child controls declared in the XAML.
            InitializeComponent();
        }
    }
}
