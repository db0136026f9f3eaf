/*
 * Code-behind for a sign-up verification page. Label taps, picker choices and the edit button are
 * passed on to the view model, and a shared text handler limits entries to non-negative numbers,
 * putting back the last accepted text otherwise. previousText is one field shared by every entry
 * that uses that handler.
 */
using ImageCircle.Forms.Plugin.Abstractions;

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BraroVan.Converters;
using BraroVan.Helpers;
using SQLite;

namespace BraroVan.Pages
{	
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpOTPPage : SignUpOTPPageXaml
	{
        string previousText = "";
        public SignUpOTPPage ()
		{
            InitializeComponent ();

        }

        private void OnCountryCodeLabelTapped(object sender, EventArgs e)
        {
            pkISDCode.Focus();
        }

        private void OnExtendedPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (XLabs.Forms.Controls.ExtendedPicker)sender;
            var pickerIndex = picker.ClassId;
            var keyValue = picker.SelectedIndex;

            // SelectedIndex is -1 when nothing is chosen, so no item is read from ItemsSource
            // then.
            if (keyValue != -1)
            {
                switch (picker.ClassId)
                {
                    case "pkISDCode":
                        {
                            ViewModel.SelectedCountry = (ViewModels.Splash.Country)picker.ItemsSource[keyValue];
                        }
                        break;
                }
            }
        }

        private void OnEditPhoneNoClicked(object sender, EventArgs e)
        {
            ViewModel.IsPhoneNoInEditMode = true;
        }

        async void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(((Entry)sender).Text))
            {                
                previousText = "";
                // Clearing the phone entry leaves the verification code as it is, while clearing
                // any other entry empties it.
                if (sender != txtPhoneNo)
                    ViewModel.VerificationCode = "";
            }
            else
            {
                double result;
                // TryParse also accepts forms such as "1.5" or "1e3", so these pass. Text such as
                // "abc" fails, and the previous text is put back.
                if (Double.TryParse(((Entry)sender).Text, out result))
                {
                    // A value such as "-5" parses but is rejected here.
                    if (result >= 0)
                    {
                        ((Entry)sender).Text = ((Entry)sender).Text.Trim();
                        previousText = ((Entry)sender).Text;
                        ViewModel.ErrorPhoneNo = "";
                        // Accepted text from whichever entry fired becomes the verification code.
                        ViewModel.VerificationCode = previousText;
                    }
                    else
                    {
                        ((Entry)sender).Text = previousText;
                    }
                }
                else
                {
                    ((Entry)sender).Text = previousText;
                }
            }
        }


    }

}
