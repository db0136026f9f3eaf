/*
 * Declares an empty abstract page type bound to ContactUsViewModel.
 */
using BraroVan.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Support
{
    /// <summary>
    /// Abstract and memberless, it only closes the generic base type.
    /// </summary>
    public abstract class ContactUsPageXaml : ModelBoundContentPage<ViewModels.ContactUsViewModel> { }
}
