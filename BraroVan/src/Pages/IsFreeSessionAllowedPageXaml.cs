/*
 * Abstract non-generic base tying ModelBoundContentPage to IsFreeSessionAllowedViewModel, adding
 * no members.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages
{
	public abstract class IsFreeSessionAllowedPageXaml : ModelBoundContentPage<IsFreeSessionAllowedViewModel>
	{
	}
}
