/*
 * A non-generic base that binds PreSignInPage to PreSignInViewModel through the generic
 * model-bound content page.
 */
using BraroVan.ViewModels;
using Xamarin.Forms;

namespace BraroVan.Pages
{
    public abstract class PreSignInPageXaml : Base.ModelBoundContentPage<PreSignInViewModel>
    {
    }
}
