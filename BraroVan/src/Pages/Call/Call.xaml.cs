/*
 * Declares an abstract page base bound to CallV1ViewModel, constructible only by subclasses.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
namespace BraroVan.Pages.Call
{
    public abstract class CallV1PageXaml:ModelBoundContentPage<CallV1ViewModel>
    {
        protected CallV1PageXaml()
        {
        }
    }
}
