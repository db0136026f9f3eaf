/*
 * Empty abstract base that ties a page to MyAndClientRequestsViewModel through
 * ModelBoundContentPage.
 */
using Xamarin.Forms;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages
{
    public abstract class MyAndClientRequestsPageXaml : ModelBoundContentPage<MyAndClientRequestsViewModel>
    {
    }
}
