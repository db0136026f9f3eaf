using BraroVan.Pages.Base;
using BraroVan.ViewModels.Splash;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Splash
{
    /// <summary>
    ///     The "xaml loading" base class of SplashPage
    /// </summary>
    public abstract class SplashPageXaml : ModelBoundContentPage<SplashViewModel>
    {
        protected SplashPageXaml()
        {
        }
    }
}
