/*
 * Root page that hides its navigation bar when constructed and, each time it appears, gives its
 * ccContent area a new ExpertsViewModel for a fixed category in chat mode, showing any exception's
 * message in an alert. The abstract MyRootPageXaml base fixes the page's model type to
 * MyRootViewModel.
 */
using System;
using BraroVan;
using BraroVan.ViewModels;
using BraroVan.ViewModels.Experts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Category = BraroVan.Models.Category;
using SessionCommMode = BraroVan.Models.SessionCommMode;


namespace BraroVan.Pages.Root
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyRootPage : MyRootPageXaml
	{
      
		public MyRootPage ()
		{
            InitializeComponent();
			CRMNavigationPage.SetHasNavigationBar (this, false);
        }


        protected override  void OnAppearing()
        {
            base.OnAppearing();


            try
            {
                Category category = new Category();
                category.Id = "10006";
                category.Name = "Spirituality";
                // The cast expects the app's main page to be a CRMNavigationPage; if it is not,
                // the exception is caught and shown as an alert.
                INavigation navigation = ((CRMNavigationPage)Xamarin.Forms.Application.Current.MainPage).Navigation;
                ccContent.BindingContext = new ExpertsViewModel(category, false, SessionCommMode.Chat, navigation,false);
            }
            catch (Exception ex)
            {

                DisplayAlert("Error", ex.Message.ToString(), "OK");
            }
        }
    }

    public abstract class MyRootPageXaml : BraroVan.Pages.Base.ModelBoundContentPage<MyRootViewModel>
    {
        protected MyRootPageXaml()
        {
        }
    }

}
