/*
 * Abstract page base bound to BrowseWebViewModel; only subclasses can construct it.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.WebBrowser
{
	public abstract class BrowseWebPageXaml : ModelBoundContentPage<BrowseWebViewModel>
	{
		protected BrowseWebPageXaml() { }
	}
}
