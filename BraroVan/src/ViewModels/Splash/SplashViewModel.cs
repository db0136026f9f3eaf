using BraroVan.ViewModels.Base;

namespace BraroVan.ViewModels.Splash
{
    /// <summary>
    /// View model of the splash screen (SplashPageXaml): only the title.
    /// </summary>
    public class SplashViewModel : BaseViewModel
    {
        public SplashViewModel() : base()
        {
            Title = "Welcome";
            IsIconHamburgerVisible = false;
            IsHomeMenuVisible = false;
        }
    }
}
