/*
 * Abstract content page base whose generic view model type is fixed to PayModeViewModel, for
 * subclasses to build on.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Billing
{
    public abstract class PayModePageXaml:ModelBoundContentPage<PayModeViewModel>
    {
        protected PayModePageXaml()
        {
        }
    }
}
