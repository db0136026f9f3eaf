using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Shopping
{
    // [XamlCompilation(XamlCompilationOptions.Compile)] (stands on the other piece of this class)
    public partial class CartOrderItemNPage : CartOrderItemNPageXaml
    {
    }

    /// <summary>
    /// Non-generic base closing ModelBoundContentPage over CartOrderItemNViewModel, so the XAML
    /// partial class derives from a plain type.
    /// </summary>
    public abstract class CartOrderItemNPageXaml : ModelBoundContentPage<CartOrderItemNViewModel>
    {
    }
}
