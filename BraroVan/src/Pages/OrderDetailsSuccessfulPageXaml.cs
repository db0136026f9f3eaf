/*
 * Closes the generic page base over the successful-order view model, giving a non-generic abstract
 * type.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages
{
    public abstract class OrderDetailsSuccessfulPageXaml : ModelBoundContentPage<OrderDetailsSuccessfulViewModel> { }
}
