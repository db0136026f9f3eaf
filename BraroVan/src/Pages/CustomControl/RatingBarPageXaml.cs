/*
 * Abstract page base that ties ModelBoundContentPage to RatingBarViewModel for derived pages.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
namespace BraroVan.Pages.CustomControl
{
    public abstract class RatingBarPageXaml : ModelBoundContentPage<RatingBarViewModel>
    {
        protected RatingBarPageXaml()
        {
        }
    }
}
