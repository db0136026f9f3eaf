/*
 * Abstract base binding the edit-profile page to ModelBoundContentPage, typed to
 * EditProfileViewModel.
 */
namespace BraroVan.Pages.SignInN
{
    using BraroVan.Pages.Base;
    using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

    using BraroVan.ViewModels;



        public abstract class EditProfilePageXaml : ModelBoundContentPage<EditProfileViewModel>
        {
            protected EditProfilePageXaml()
            {
            }
        }
}
