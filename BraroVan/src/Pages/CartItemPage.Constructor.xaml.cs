/*
 * Creates the cart item page and builds its XAML-declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartItemPage : CartItemPageXaml
    {
        public CartItemPage()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
