/*
 * Abstract, non-generic base that fixes ModelBoundContentPage's model type to AddFundsViewModel
 * for the add-funds page.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;

namespace BraroVan.Pages
{
	public abstract class AddFundsPageXaml : ModelBoundContentPage<AddFundsViewModel>
	{
		protected AddFundsPageXaml()
		{
		}
	}
}
