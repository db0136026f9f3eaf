/*
 * Abstract base binding the my-profile page to ModelBoundContentPage, typed to MyProfileViewModel.
 */
namespace BraroVan.Pages.SignInN
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using BraroVan.ViewModels;
	using BraroVan.Pages.Base;
        using BraroVan.ViewModels.Base;


    public abstract class MyProfilePageXaml : ModelBoundContentPage<MyProfileViewModel>
    {
        protected MyProfilePageXaml()
        {
        }
    }
}
