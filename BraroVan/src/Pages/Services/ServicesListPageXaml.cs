using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.Services
{
    /// <summary>
    /// Closes the generic base over ServicesListViewModel so the page's XAML root can name it.
    /// </summary>
    public abstract class ServicesListPageXaml : ModelBoundContentPage<ServicesListViewModel>
    {
        protected ServicesListPageXaml()
        {
        }
    }
}
