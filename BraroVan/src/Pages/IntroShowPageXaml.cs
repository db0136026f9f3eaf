/*
 * A non-generic page base bound to IntroShowViewModel through the generic model-bound content
 * page.
 */
using BraroVan.ViewModels.Splash;
using Xamarin.Forms;

namespace BraroVan.Pages
{
    public abstract class IntroShowPageXaml : Base.ModelBoundContentPage<IntroShowViewModel>
    {
    }
}
