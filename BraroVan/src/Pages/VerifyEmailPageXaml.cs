/*
 * Closes ModelBoundContentPage over VerifyEmailViewModel as an abstract, non-generic class that
 * adds no members.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels.Splash;

namespace BraroVan.Pages
{
    public abstract class VerifyEmailPageXaml : ModelBoundContentPage<VerifyEmailViewModel> { }
}
