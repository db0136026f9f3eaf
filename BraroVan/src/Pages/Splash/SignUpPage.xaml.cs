/*
 * Code-behind for the sign-up page: it copies picker and entry input into the ViewModel, clears
 * each field's error text as the user edits, and builds a Member for validation and email
 * verification on submit. On UWP the page uses the alternate pickers pkDOBN and pkISDCodeN, which
 * are shown on tap. Elsewhere it uses pkDOB and pkISDCode, and each handler ignores events from
 * the picker the current platform does not use. OnAppearing seeds a default birth date and raises
 * a flag, so OnDateSelected can treat the resulting first DateSelected as not being a user choice.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using BraroVan.ViewModels;
using BraroVan.ViewModels.Splash;
using XLabs.Forms.Controls;
using BraroVan.Models;

namespace BraroVan.Pages.Splash
{
    public partial class SignUpPage : SignUpPageXaml
    {
        /// <summary>
        /// Last phone text that passed the numeric check; numericTB_TextChanged puts it back when
        /// new input is rejected.
        /// </summary>
        string previousText = "";

        public SignUpPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Falls back to the "IN" entry only when nothing is selected, so a choice made earlier
            // survives the page reappearing; FirstOrDefault gives null if no country has that ISO.
            if(ViewModel.SelectedCountry == null)
                ViewModel.SelectedCountry = ViewModel.ListCountry.FirstOrDefault(vm => vm.ISO == "IN");

            // Removing before adding keeps exactly one subscription however many times the page
            // appears, so the handler does not run repeatedly per event.
            ViewModel.OnEmailOTPSent -= OnEmailOTPSent;
            ViewModel.OnEmailOTPSent += OnEmailOTPSent;

            DateTime dateTimeAtInitialStage = new DateTime(1985, 1, 1);

            if (Device.RuntimePlatform == Device.UWP)
            {
                ViewModel.IsRunTimePlatformUWP = true;
                // Hides the UWP birth-date picker again once it loses focus; the tap handlers make
                // it visible.
                pkDOBN.Unfocused += OnDOBPickerUnfocussed;
            }
            else if (ViewModel.DateOfBirth == null && pkDOB.Date != dateTimeAtInitialStage)
            {
                // Setting Date to a different value raises DateSelected, and this flag tells
                // OnDateSelected that the event comes from this seeding. The Date comparison above
                // means the flag is only raised when a change, and so an event, will happen.
                ViewModel.InitializingDOBPickerOnPageLoad = true;

                pkDOB.Date = dateTimeAtInitialStage;
            }

            ViewModel.OnBackButtonClicked -= OnBackButtonClicked;
            ViewModel.OnBackButtonClicked += OnBackButtonClicked;
        }

        /// <summary>
        /// Shared by the ViewModel's back event and the hardware back button, so both go through
        /// the same confirmation.
        /// </summary>
        async void OnBackButtonClicked()
        {
            OnBackButtonClickedEvent();
        }

        async void OnBackButtonClickedEvent()
        {
            // The page is popped, without animation, only when the user answers Yes; No leaves the
            // form as it is.
            bool answer = await DisplayAlert("Confirm !!", "Sign up is not completed. Are you sure you want to close?", "Yes","No");

            if (answer == true)
            {
                Navigation.PopAsync(false);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the hardware back press as handled, so Xamarin does not pop the
            // page itself; popping happens only after the confirmation.
            OnBackButtonClicked();

            return true;
        }

        private void OnDOBPickerUnfocussed(object sender, FocusEventArgs e)
        {
                pkDOBN.IsVisible = false;
        }

        async void OnButtonGoToSignInPageClicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

		/// <summary>
		/// Dispatches on ClassId. For email, the availability check runs only when the format check
		/// passes.
		/// </summary>
		async void OnEntryUnfocussed(object sender, EventArgs e)
		{
			var entry = (Entry)sender;
			var instancename = entry.ClassId;

			if (instancename == "txtEmail")
			{
				if (ViewModel.IsEmailValid())
				{
					ViewModel.IsEmailAvailable();
				}
			}
			else if (instancename == "txtPassword")
			{
				await ViewModel.IsPasswordValid(txtPassword.Text);
			}
		}

		private void OnExtendedPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (ExtendedPicker)sender;
            var classId = picker.ClassId;

			// Events from the picker the platform does not use are dropped, so the country is not
			// set twice.
			if (Device.RuntimePlatform == Device.UWP)
			{
                if (classId == "pkISDCode")
                    return;				
			}
			else
			{
                if (classId == "pkISDCodeN")
                    return;
			}
                

            int selectedIndex = picker.SelectedIndex;

            // A SelectedIndex of -1 means nothing is selected. For example, index 2 reads
            // ItemsSource[2] and casts it to Country or Gender, depending on the picker.
            if (selectedIndex != -1)
            {
                if (classId == "pkISDCode")
                {
                    ViewModel.SelectedCountry = (Country)picker.ItemsSource[selectedIndex];
                }
                else if (classId == "pkGender")
                {
                    ViewModel.SelectedGender = (Gender)picker.ItemsSource[selectedIndex];
                    ViewModel.ErrorGender = "";
                }
            }
        }

        /// <summary>
        /// Mirrors OnExtendedPickerSelectedIndexChanged but takes the country only from pkISDCodeN.
        /// Because non-UWP returns early for that id, the country changes here only on UWP.
        /// </summary>
        private void OnPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (BorderlessPicker)sender;
            var classId = picker.ClassId;

			if (Device.RuntimePlatform == Device.UWP)
			{
                if (classId == "pkISDCode")
                    return;
			}
			else
			{
                if (classId == "pkISDCodeN")
                    return;
			}

            int selectedIndex = picker.SelectedIndex;

            if (selectedIndex != -1)
            {
                if (classId == "pkISDCodeN")
                {
                    ViewModel.SelectedCountry = (Country)picker.ItemsSource[selectedIndex];
                }
                else if (classId == "pkGender")
                {
                    ViewModel.SelectedGender = (Gender)picker.ItemsSource[selectedIndex];
                    ViewModel.ErrorGender = "";
                }
            }
        }

        private void OnStackLayoutTapped(object sender, EventArgs e)
        {
            StackLayout view = (StackLayout)sender;
            string str = view.ClassId;

            if (str == "Gender")
            {
				if (Device.RuntimePlatform == Device.UWP)
				{
                    pkGender.IsVisible = true;
				}

                if (Device.RuntimePlatform == Device.UWP)
                {
                    // Queues Focus to run after this handler returns, by which time the picker has
                    // been made visible.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        pkGender.Focus();
                    });
                }
                else
                    pkGender.Focus();
            }
            else if (str == "DOB")
            {
				if (Device.RuntimePlatform == Device.UWP)
				{
                    pkDOBN.IsVisible = true;
                }

                if (Device.RuntimePlatform == Device.UWP)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        pkDOBN.Focus();
                    });
                }
                else
                    pkDOB.Focus();
            }
            else if (str == "ISDCode")
            {
                pkISDCode.Focus();
            }
        }

        /// <summary>
        /// Same behaviour as OnStackLayoutTapped, keyed by the labels' "lbl" ClassIds.
        /// </summary>
        private void OnLabelTapped(object sender, EventArgs e)
        {
            Label view = (Label)sender;
            string str = view.ClassId;

            if (str == "lblGender")
            {
				if (Device.RuntimePlatform == Device.UWP)
				{
                    pkGender.IsVisible = true;
				}

                if (Device.RuntimePlatform == Device.UWP)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        pkGender.Focus();
                    });
                }
                else
                    pkGender.Focus();
            }
            else if (str == "lblDOB")
            {
				if (Device.RuntimePlatform == Device.UWP)
				{
                    pkDOBN.IsVisible = true;
                }

                if (Device.RuntimePlatform == Device.UWP)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        pkDOBN.Focus();
                    });
                }
                else
                    pkDOB.Focus();
            }
            else if (str == "lblISDCode")
            {
                pkISDCode.Focus();
            }
        }

        private void OnCountryCodeLabelTapped(object sender, EventArgs e)
        {
            pkISDCode.Focus();
        }

        private void OnDateSelected(object sender, EventArgs e)
        {
			var picker = (DatePicker)sender;
			var classId = picker.ClassId;

			if (Device.RuntimePlatform == Device.UWP)
			{
                if (classId == "pkDOB")
                    return;
			}
			else
			{
				if (classId == "pkDOBN")
                    return;
			}

			if (classId == "pkDOB" || classId == "pkDOBN")
			{
                // Counts every accepted DOB selection, including the one caused by seeding in
                // OnAppearing.
                ViewModel.DOBPickerSelectedNoOfTimes += 1;

                bool b_InvokedFirstTime = false;
                if (ViewModel.InitializingDOBPickerOnPageLoad == true)
                {
                    ViewModel.InitializingDOBPickerOnPageLoad = false;
                    b_InvokedFirstTime = true;
                }

                // Trace: OnAppearing sets the date to 1985-01-01 with the flag raised, so the
                // first event stores that date, clears the error, then resets DateOfBirth to null
                // because b_InvokedFirstTime is true. A later user pick leaves DateOfBirth set.
                var selectedDateTime = (DateTime)picker.Date;
                ViewModel.DateOfBirth = selectedDateTime;
                ViewModel.ErrorDateOfBirth = "";

                if (b_InvokedFirstTime == true)
                    ViewModel.DateOfBirth = null;
            }
        }

        async void OnSignUpClick(object sender, EventArgs e)
        {
            ViewModel.ErrorFacebookLogin = "";

            // Both PhoneNo and PhoneNoWoC take the raw entry text, and the single phone copies the
            // selected country's ISO and Code.
            Member _member = new Member
            {
                SiteId = App.SiteId,

                EmailAddress = txtEmail.Text,
                CountryCode = ViewModel.SelectedCountry.Code,
                PhoneNo = txtPhoneNo.Text,
                Phones =
                {
                    new PhoneOb{ PhoneNo = txtPhoneNo.Text, PhoneNoWoC = txtPhoneNo.Text, Country = {ISO = ViewModel.SelectedCountry.ISO, Code = ViewModel.SelectedCountry.Code } }
                },
                Password = txtPassword.Text,
                FirstName = txtFirstName.Text,
                LastName = txtLastName.Text
            };

            // Gender and birth date are set on the member only when chosen; their required-field
            // checks are left to IsErrorExistsInFormFields.
            if (ViewModel.SelectedGender != null)
                _member.Gender = ViewModel.SelectedGender.GenderId;

            if (ViewModel.DateOfBirth != null)
                _member.DateOfBirth = Convert.ToDateTime(ViewModel.DateOfBirth);

            // When validation reports errors, it stops here; otherwise it goes on to send the
            // verification mail for this member.
            if (await ViewModel.IsErrorExistsInFormFields(_member))
                return;

            ViewModel.ExecuteSendMailForVerifyingEmailCommand(_member);

            return;
        }

        async void OnEmailOTPSent()
        {
        }

        async void OnTextChangedEmailAddress(object sender, TextChangedEventArgs e)
        {
            // Editing the email clears all three email error strings, so messages from the earlier
            // value disappear.
            ViewModel.ErrorEmail = "";
            ViewModel.ErrorEmailAvailability = "";
            ViewModel.ErrorEmailText = "";
        }

        async void OnTextChangedPassword(object sender, TextChangedEventArgs e)
        {
            ViewModel.ErrorPassword = "";
            ViewModel.ErrorPasswordText = "";
        }

        async void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;

            // Empty text is allowed and resets previousText, so clearing the box never restores
            // old digits.
            if (string.IsNullOrEmpty(entry.Text))
            {
                previousText = (string)"";
            }
            else
            {
                double number;
                // Any text that double.TryParse reads as a non-negative number is kept. Example:
                // with previousText "98", typing "98a" fails to parse and restores "98", and "-5"
                // parses but is rejected because it is below zero. Setting entry.Text raises
                // TextChanged again; the restored or trimmed value then passes.
                if (double.TryParse(entry.Text, out number) && number >= 0)
                {
                    entry.Text = entry.Text.Trim();
                    previousText = entry.Text;

                    ViewModel.ErrorPhoneNo = "";
                }
                else
                {
                    entry.Text = previousText;
                }
            }
        }

        async void OnTextChangedFirstName(object sender, TextChangedEventArgs e)
        {
            // Typing in the first name clears its pending error.
            ViewModel.ErrorFirstName = "";
        }

        async void OnTextChangedLastName(object sender, TextChangedEventArgs e)
        {
            // Typing in the last name clears its pending error.
            ViewModel.ErrorLastName = "";
        }
    }
}
