/*
 * Abstract page base that binds ModelBoundContentPage to VerifyMobileViewModel.
 */
namespace BraroVan.Pages
{
    public abstract class VerifyMobilePageXaml : BraroVan.Pages.Base.ModelBoundContentPage<ViewModels.Splash.VerifyMobileViewModel>
    {
        /// <summary>
        /// Protected, so only derived pages can construct it.
        /// </summary>
        protected VerifyMobilePageXaml()
        {
        }
    }
}
