/*
 * Abstract base that ties post request pages to PostRequestViewModel through
 * ModelBoundContentPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.ViewModels;
using BraroVan.Pages.Base;

namespace BraroVan.Pages
{
    public abstract class PostRequestPageXaml : ModelBoundContentPage<PostRequestViewModel>
    {
        protected PostRequestPageXaml()
        {

        }
    }
}
