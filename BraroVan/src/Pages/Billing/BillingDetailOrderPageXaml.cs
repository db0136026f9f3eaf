/*
 * Abstract page base that fixes the bound view model type to BillingDetailOrderViewModel and adds
 * no behavior.
 */
using Xamarin.Forms;
using BraroVan.Services;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using BraroVan.Models;


namespace BraroVan.Pages.Billing{
	public abstract class BillingDetailOrderPageXaml : BraroVan.Pages.Base.ModelBoundContentPage<BillingDetailOrderViewModel>
	{
		/// <summary>
		/// Protected, so only derived pages can construct it.
		/// </summary>
		protected BillingDetailOrderPageXaml()
		{
		}
	}
}
