/*
 * Abstract page base bound to SunSignViewModel; only subclasses can construct it.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages
{
	public abstract class SunSignPageXaml : ModelBoundContentPage<SunSignViewModel>
	{
		protected SunSignPageXaml() { }
	}
}
