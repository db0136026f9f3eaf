/*
 * Declares the sign-up page, with a bindable boolean setting, on top of an abstract base class
 * that fixes the page's view model type.
 */
using BraroVan.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.SignInN
{
    // [XamlCompilation(XamlCompilationOptions.Compile)] (stands on the other piece of this class)
    public partial class SignUpNPage : SignUpNPageXaml
    {
        /// <summary>
        /// Registered as EnableBackButtonOverride and owned by SignUpNPage, so it reads false until
        /// it is set or bound.
        /// </summary>
        public static readonly BindableProperty EnableBackButtonOverrideProperty =
          BindableProperty.Create("EnableBackButtonOverride", typeof(bool), typeof(SignUpNPage), false);
    }

    public abstract class SignUpNPageXaml : ModelBoundContentPage<ViewModels.SignInN.SignUpNViewModel>
    {
        protected SignUpNPageXaml()
        {
        }
    }
}
