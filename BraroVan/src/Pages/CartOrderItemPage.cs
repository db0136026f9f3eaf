using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraroVan.ViewModels;

namespace BraroVan.Pages
{
    // [XamlCompilation(XamlCompilationOptions.Compile)] (stands on the other piece of this class)
    public partial class CartOrderItemPage : CartOrderItemPageXaml
    {
    }
    public abstract class CartOrderItemPageXaml : BraroVan.Pages.Base.ModelBoundContentPage<CartOrderItemViewModel>
    {

    }

}
