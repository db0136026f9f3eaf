/*
 * Abstract page base that fixes the bound model type to MyReadingsItemsViewModel.
 */
using BraroVan.ViewModels;

namespace BraroVan.Pages
{
	public abstract class MyReadingsItemsPageXaml : BraroVan.Pages.Base.ModelBoundContentPage<MyReadingsItemsViewModel>
	{
		protected MyReadingsItemsPageXaml () : base ()
		{
		}
	}
}
