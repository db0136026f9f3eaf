using Xamarin.Forms;
using Calvefen.Models;
using BraroVan.Services;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using BraroVan.Models;
using ModelsCommon;
using BraroVan.Models.Common;


namespace BraroVan.Pages.Billing{
	public abstract class BillingDetailOrderPageXaml : BraroVan.Pages.Base.ModelBoundContentPage<BillingDetailOrderViewModel>
	{
		protected BillingDetailOrderPageXaml()
		{
		}
	}
}
