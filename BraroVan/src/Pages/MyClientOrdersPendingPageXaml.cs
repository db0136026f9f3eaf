/*
 * Abstract base that fixes ModelBoundContentPage's view model type to MyClientOrderItemsViewModel;
 * it adds no members of its own.
 */
using BraroVan.Pages;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;

namespace BraroVan.Pages
{
	public abstract class MyClientOrdersPendingPageXaml : ModelBoundContentPage<MyClientOrderItemsViewModel>
	{
		protected MyClientOrdersPendingPageXaml()
		{
		}
	}
}
