/*
 * Code-behind for a phone-number entry page. When the page appears, the view model's PopMe event
 * is wired to pop this page off the navigation stack. Tapping the country-code label opens the
 * picker, and the picked country's code and ISO are copied into the phone being edited. Numeric
 * entries keep only text that parses as a non-negative number.
 */
using BraroVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Helpers;

namespace BraroVan.Pages.Phone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterPhoneNoPage : EnterPhoneNoPageXaml
    {
        /// <summary>
        /// Last accepted text, shared by every entry using numericTB_TextChanged, and used to undo
        /// rejected input.
        /// </summary>
        private string previousText = "";

        public EnterPhoneNoPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Removing before adding leaves one handler after repeated appearances, so one PopMe
            // raise pops once.
            ViewModel.PopMe -= PopMe;
            ViewModel.PopMe += PopMe;
        }

        private async void PopMe()
        {
            await Navigation.PopAsync();
        }

        void OnCountryCodeLabelTapped(object sender, System.EventArgs e)
        {
            pkISDCode.Focus();
        }

        void OnExtendedPickerSelectedIndexChanged(object sender, System.EventArgs e)
        {
            XLabs.Forms.Controls.ExtendedPicker PickerSender = (XLabs.Forms.Controls.ExtendedPicker)sender;
            var PickerId = PickerSender.ClassId;
            var SelectedIndex = PickerSender.SelectedIndex;

            // An index of -1 means no selection and would be invalid for ItemsSource.
            if (SelectedIndex != -1)
            {
                switch (PickerId)
                {
                    case "pkISDCode":

                        ViewModel.SelectedCountry = (obCountry)PickerSender.ItemsSource[SelectedIndex];

                        ViewModel.CatalogPhone.Country.Code = ViewModel.SelectedCountry.Code;
                        ViewModel.CatalogPhone.Country.ISO = ViewModel.SelectedCountry.ISO;

                        break;
                }
            }
        }

        async void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            Entry tbSender = (Entry)sender;
            if(!string.IsNullOrEmpty(((Entry)sender).Text))
            {
                double number;
                bool isConvert = double.TryParse(((Entry)sender).Text, out number);

                // For example, with "12" stored, "12a" fails to parse and "-5" is negative, so
                // both revert to "12".
                if (isConvert && number >= 0)
                {
                    ((Entry)sender).Text = ((Entry)sender).Text.Trim();
                    previousText = ((Entry)sender).Text;
                    if (tbSender.ClassId == "txtOTP")
                    {
                        ViewModel.VerificationCode = previousText;
                    }
                    else if (tbSender.ClassId == "txtMobileNo")
                    {
                        ViewModel.ErrorPhoneNo = "";
                    }
                }
                else
                    ((Entry)sender).Text = previousText;
            }
            else
            {
                // Clearing the field resets the stored text, so the next rejected input reverts to
                // empty.
                previousText = "";
            }
        }
    }
}
