using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.Services
{
    /// <summary>
    /// Closes the generic base over ServiceDetailViewModel so the page's XAML root can name it.
    /// </summary>
    public abstract class ServiceDetailPageXaml : ModelBoundContentPage<ServiceDetailViewModel>
    {
        protected ServiceDetailPageXaml()
        {
        }
    }
}
