/*
 * Declares an empty abstract base that binds the puja category list page to
 * PujaCategoriesViewModel through ModelBoundContentPage.
 */
using BraroVan.Models;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Pujas
{
    public abstract class PujaCategoryListPageXaml : ModelBoundContentPage<PujaCategoriesViewModel>
    {
        protected PujaCategoryListPageXaml()
        {
        }
    }
}
