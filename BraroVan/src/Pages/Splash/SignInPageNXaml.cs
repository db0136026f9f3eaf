/*
 * Abstract page type that gives its generic base class SignInViewModel as the type argument.
 */
namespace BraroVan.Pages.Splash
{
    public abstract class SignInPageNXaml : Base.ModelBoundContentPage<ViewModels.Splash.SignInViewModel>
    {
        protected SignInPageNXaml() : base()
        {
        }
    }
}
