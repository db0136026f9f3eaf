namespace BraroVan.Pages.SignInN
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using BraroVan.ViewModels;
	using BraroVan.Pages.Base;
	    using ModelsCommon.Responses;
        using Models.Requests;
        using ModelsCommon;
        using XLabs.Forms.Mvvm;
        using ModelsCommon.Requests;
        using BraroVan.Resources.Localization;
        using BraroVan.ViewModels.Base;


    public abstract class MyProfilePageXaml : ModelBoundContentPage<MyProfileViewModel>
    {
        protected MyProfilePageXaml()
        {
        }
    }
}
