/*
 * Puja detail page whose layout is built by the compiled XAML that InitializeComponent loads.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Pujas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PujaDetailPage : PujaDetailPageXaml
    {
        public PujaDetailPage()
        {
            InitializeComponent();
        }
    }
}
