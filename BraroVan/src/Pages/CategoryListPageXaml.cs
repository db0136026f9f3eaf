using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages
{
    /// <summary>
    /// Closes the generic base over CategoryListViewModel so the page's XAML root can name it.
    /// </summary>
    public abstract class CategoryListPageXaml : ModelBoundContentPage<CategoryListViewModel>
    {
        protected CategoryListPageXaml()
        {
        }
    }
}
