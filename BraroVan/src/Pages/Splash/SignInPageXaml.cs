/*
 * Abstract sign-in page base that fixes the generic view model type to SignInViewModel and adds no
 * behavior of its own.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels.Splash;

namespace BraroVan.Pages.Splash
{
    public abstract class SignInPageXaml : ModelBoundContentPage<SignInViewModel>
    {
        protected SignInPageXaml()
        {
        }
    }
}
