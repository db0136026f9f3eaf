/*
 * Code-behind that pops the page when the view model raises PopMe, passes the picked country and
 * edit mode to the view model, and lets only non-negative numeric text into VerificationCode.
 * previousText keeps the last accepted text so rejected input can be put back.
 */
using System;
using BraroVan.ViewModels.Splash;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerifyMobilePage : VerifyMobilePageXaml
    {
        string previousText = "";
        public VerifyMobilePage()
		{
			InitializeComponent();
		}
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Unsubscribing first keeps a single handler when the page appears again, so PopAsync
            // is not called twice.
            ViewModel.PopMe -= PopMe;
            ViewModel.PopMe += PopMe;

        }

        async void PopMe()
        {
            await Navigation.PopAsync();
        }

        void OnCountryCodeLabelTapped(object sender, EventArgs e)
        {
        }
        void OnExtendedPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var pkr = (XLabs.Forms.Controls.ExtendedPicker)sender;
            string name = pkr.ClassId;
            var selectedIndex = pkr.SelectedIndex;
            // SelectedIndex is -1 when nothing is chosen.
            if (selectedIndex != -1 && name == "pkISDCode")
            {
                ViewModel.SelectedCountry = (Country)pkr.ItemsSource[selectedIndex];
            }

        }

        void OnEditPhoneNoClicked(object sender, EventArgs e)
        {
            ViewModel.IsPhoneNoInEditMode = true;
        }

        async void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel.IsOTPIncorrect = false;
            if (!string.IsNullOrEmpty(((Entry)sender).Text))
            {
                double number = 0;

                // For example, "12a" fails TryParse and "-3" fails the sign check, so the entry
                // reverts to previousText, which raises this handler again.
                if ((Double.TryParse(((Entry)sender).Text, out number)) && number >= 0)
                {
                    ((Entry)sender).Text = ((Entry)sender).Text.Trim();
                    previousText = ((Entry)sender).Text;

                    ViewModel.ErrorPhoneNo = "";
                    ViewModel.VerificationCode = previousText;
                }
                else
                {
                    ((Entry)sender).Text = previousText;
                }
               
            }
            else
            {
                // Clearing previousText means a later invalid entry reverts to empty.
                previousText = "";
                ViewModel.VerificationCode = "";
            }

           
        }
    }
}
