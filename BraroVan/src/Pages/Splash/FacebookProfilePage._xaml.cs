/*
 * Declares an abstract page base that derives from ModelBoundContentPage with
 * FacebookProfileViewModel as its type argument and adds no members of its own.
 */
namespace BraroVan.Pages.Splash
{
    using BraroVan.Pages.Base;
    using BraroVan.ViewModels;

    public abstract class FacebookProfilePageXaml : ModelBoundContentPage<FacebookProfileViewModel>
    {
        protected FacebookProfilePageXaml()
        {
        }
    }
}
