using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.About
{
    /// <summary>
    /// Closes the generic base over AboutUsHomeViewModel so the page's XAML root can name it.
    /// </summary>
    public abstract class AboutUsHomePageXaml : ModelBoundContentPage<AboutUsHomeViewModel>
    {
        protected AboutUsHomePageXaml()
        {
        }
    }
}
