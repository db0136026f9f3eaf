using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Solvabex.Utils;
using Solvabex.Forms.Pages;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Solvabex.Client.BL.Helpers;

namespace BraroVan.Pages.Billing
{
    public abstract class BillingDetailPageXaml : ModelBoundContentPage<BillingDetailViewModel> { }
}
