/*
 * Binds the generic model-bound page base to OrderReadingDetailsViewModel as a non-generic
 * abstract type for subclasses.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    public abstract class OrderReadingDetailsPageXaml : BraroVan.Pages.Base.ModelBoundContentPage<BraroVan.ViewModels.OrderReadingDetailsViewModel>
    {
        /// <summary>
        /// Protected and empty: only subclasses can construct it, calling the base constructor
        /// implicitly.
        /// </summary>
        protected OrderReadingDetailsPageXaml()
        {
        }
    }
}
