using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraroVan.ViewModels;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartOrderItemPage : CartOrderItemPageXaml
    {
    }
    public abstract class CartOrderItemPageXaml : BraroVan.Pages.Base.ModelBoundContentPage<CartOrderItemViewModel>
    {

    }

}
