/*
 * Closes a modal page, from either its close button or the view model's close event, by sending
 * the parent view model a null value and then popping the page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Views.CustomControl;
namespace BraroVan.Pages.CustomControl
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RatingBarPage : RatingBarPageXaml
	{
		public RatingBarPage()
		{
			InitializeComponent();
		}
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Removing before adding keeps one handler even when the page appears repeatedly, so a
            // single close event pops only once.
            ViewModel.ClosePageEvent -= ClosePage;
            ViewModel.ClosePageEvent += ClosePage;
        }

        async void ClosePage()
        {
            // With no parent, the page is just popped.
            if(ViewModel.ParentViewModel != null)
            ViewModel.ParentViewModel.OnValueReceivedFromPushedPage(null);

            await Navigation.PopModalAsync();

        }
        async void Close_Clicked(object sender, System.EventArgs e)
        {
            ClosePage();
        }
    }


}
