/*
 * Builds a view whose XAML markup is compiled at build time and loaded when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Shopping
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartOrderItemNPage : CartOrderItemNPageXaml
    {
        public CartOrderItemNPage()
        {
            // Creates the XAML-declared elements, so it must run before any of them is used.
            InitializeComponent();
        }
    }
}
