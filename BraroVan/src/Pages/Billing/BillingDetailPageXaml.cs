/*
 * Gives BillingDetailPage a non-generic base bound to BillingDetailViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.Billing
{
    public abstract class BillingDetailPageXaml : ModelBoundContentPage<BillingDetailViewModel> { }
}
