/*
 * Declares an empty abstract page whose base class is fixed to IntroViewModel.
 */
using BraroVan.ViewModels.Splash;
using BraroVan.Pages.Base;

namespace BraroVan.Pages
{
    public abstract class IntroPageXaml : ModelBoundContentPage<IntroViewModel>
    {
    }
}
