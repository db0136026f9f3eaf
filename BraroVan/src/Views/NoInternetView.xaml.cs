/*
 * Code-behind for a content view whose XAML is compiled at build time; the constructor only loads
 * that layout.
 */
using BraroVan.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetView : ContentView
    {
        public NoInternetView()
        {
            InitializeComponent();
        }
    }
}
