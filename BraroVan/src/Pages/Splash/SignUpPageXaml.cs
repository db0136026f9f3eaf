/*
 * Declares the sign-up page, bound to SignUpViewModel through an abstract intermediate base class.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels.Splash;

namespace BraroVan.Pages.Splash
{
    public partial class SignUpPage : SignUpPageXaml
    {
	}

	public abstract class SignUpPageXaml : ModelBoundContentPage<SignUpViewModel>
	{
	}
}
