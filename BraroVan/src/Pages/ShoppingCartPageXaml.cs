/*
 * Empty abstract page base that fixes its model type to ShoppingCartViewModel.
 */
using Xamarin.Forms;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    public abstract class ShoppingCartPageXaml : ModelBoundContentPage<ShoppingCartViewModel>
    {
    }
}
