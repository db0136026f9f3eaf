/*
 * Abstract page with no members; it only supplies EnterPhoneNoViewModel as ModelBoundContentPage's
 * type argument.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Phone
{
    public abstract class EnterPhoneNoPageXaml : ModelBoundContentPage<EnterPhoneNoViewModel>
    {

    }
}
