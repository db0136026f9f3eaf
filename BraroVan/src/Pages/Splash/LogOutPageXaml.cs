/*
 * Fixes ModelBoundContentPage to LogOutViewModel, giving LogOutPage a non-generic base class to
 * inherit from.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.Splash
{
    public abstract class LogOutPageXaml : ModelBoundContentPage<LogOutViewModel>
    {
        protected LogOutPageXaml() : base()
        {
        }
    }
}
