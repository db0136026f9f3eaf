/*
 * Closes the generic ModelBoundContentPage over ForgotPassViewModel so XAML pages can derive from
 * a plain non-generic type.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels.Splash;

namespace BraroVan.Pages.Splash
{
    public abstract class ForgotPassPageXaml : ModelBoundContentPage<ForgotPassViewModel>
    {
        protected ForgotPassPageXaml() : base()
        {
        }
    }
}
