/*
 * Abstract page base that fixes ModelBoundContentPage's view model type to CallViewModel.
 */
namespace BraroVan.Pages.Call
{
    public abstract class CallPageXaml : BraroVan.Pages.Base.ModelBoundContentPage<BraroVan.ViewModels.CallViewModel>
    {
        protected CallPageXaml()
        {
        }
    }
}
