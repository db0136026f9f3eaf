/*
 * Abstract page base that fixes the bound view model type to ConfirmPhoneNoViewModel for
 * subclasses.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.Call
{
	public abstract class ConfirmPhoneNoPageXaml : ModelBoundContentPage<ConfirmPhoneNoViewModel>
	{
		protected ConfirmPhoneNoPageXaml()
		{
		}
	}
}
