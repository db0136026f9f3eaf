/*
 * Abstract base that fixes ModelBoundContentPage's view model type to SendNotificationViewModel
 * and adds nothing else.
 */
using BraroVan.ViewModels;
using Xamarin.Forms;
using BraroVan.Pages.Base;

namespace BraroVan.Pages
{
	public abstract class SendNotificationPageXaml : ModelBoundContentPage<SendNotificationViewModel>
	{
		protected SendNotificationPageXaml()
		{
		}
	}
}
