using BraroVan.Pages.Base;
using BraroVan.ViewModels.Splash;
using Xamarin.Forms;
using Point = Xamarin.Forms.Point;

namespace BraroVan.Pages
{
    ///<summary>
    /// Page to represent sign-up OTP page.
    ///</summary>
    public abstract class SignUpOTPPageXaml : ModelBoundContentPage<SignUpOTPViewModel>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        protected SignUpOTPPageXaml()
        {
        }
    }
}
