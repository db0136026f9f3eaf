/*
 * Runs the sign-up email-verification page: view-model events drive navigation to the
 * mobile-verification step or back, and the code entry handler only lets numeric text reach the
 * view model's verification code.
 */
using Plugin.DeviceInfo;
using BraroVan.ViewModels.Splash;
using System;
using System.CodeDom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraroVan.ViewModels;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class VerifyEmailPage : VerifyEmailPageXaml
    {
		string previousText = "";
		
        public VerifyEmailPage()
        {
            InitializeComponent();
            
        }

        protected override void OnAppearing()
		{
			base.OnAppearing();

			// Unsubscribing first keeps repeated appearances from attaching the handler twice.
			ViewModel.GoToVerifyMobilePage -= GoToVerifyMobilePage;
			ViewModel.GoToVerifyMobilePage += GoToVerifyMobilePage;

			ViewModel.PopMe -= this.PopMe;
			ViewModel.PopMe += this.PopMe;
		}

		private async void PopMe()
		{
			await Navigation.PopAsync();
		}

		private async void GoToVerifyMobilePage()
        {
            await Navigation.PushAsync(new VerifyMobilePage()
            {
                BindingContext = new VerifyMobileViewModel(ViewModel.CatalogMember, VerifyMobileFor.SignUp)
                {
                    Navigation = this.Navigation
                }
            });
			// The new page is pushed first so it is on top when the email pages below it are
			// removed.
			await ((CRMNavigationPage)App.CurrentApp.MainPage).RemoveVerifyEmailPagesBelowTop();

        }
        private void OnEditEmailClicked(object sender, EventArgs e)
		{
			if (ViewModel.IsEmailInEditMode)
			{
				ViewModel.IsEmailInEditMode = false;
			}
			else
			{
				ViewModel.IsEmailInEditMode = true;
			}
		}


		private async void numericTB_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Any edit clears the incorrect-code flag.
			ViewModel.IsOTPIncorrect = false;

			if (string.IsNullOrEmpty((sender as Entry).Text))
			{
				previousText = "";
				ViewModel.VerificationCode = "";
			}
			else
			{
				double result = 0;

				// Text is kept only if it parses as a non-negative number: "12a" fails and "-3" is
				// below zero, so both revert to the last accepted text.
				if (double.TryParse((sender as Entry).Text, out result) && result >= 0)
				{
					(sender as Entry).Text = (sender as Entry).Text.Trim();
					previousText = (sender as Entry).Text;
					ViewModel.VerificationCode = previousText;
				}
				else
				{
					(sender as Entry).Text = previousText;
				}
			}


		}

	}
}
