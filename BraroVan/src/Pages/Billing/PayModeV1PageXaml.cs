/*
 * Abstract page bound to the PayModeV1ViewModel type.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using BraroVan.Pages.Base;

namespace BraroVan.Pages.Billing
{
    public abstract partial class PayModeV1PageXaml : ModelBoundContentPage<ViewModels.PayModeV1ViewModel>
    {
        /// <summary>
        /// Protected, so only derived pages construct it.
        /// </summary>
        protected PayModeV1PageXaml() { }
    }
}
