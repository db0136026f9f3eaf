/*
 * Code-behind for a XAML page whose markup is compiled at build time and loaded in the
 * constructor.
 */
using HorizontalListView.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.TestPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorizontalListViewPage : ContentPage
    {
        public HorizontalListViewPage()
        {
            // Builds the elements declared in the XAML; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
