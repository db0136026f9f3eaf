/*
 * Code-behind for a profile page that switches between view and edit modes through its view model.
 * On first appearance it subscribes to two view-model callbacks and seeds the date-of-birth
 * picker, setting a view-model flag so the picker's DateSelected event can be told apart from a
 * user choice. Entry and label focus handlers restyle a BoxView whose name comes from the
 * control's ClassId. Text handlers clear view-model error strings, and the phone handler undoes
 * non-numeric input. Picker handlers copy the chosen date or gender into the view model's
 * EditedMember.
 */
using System;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using BraroVan.ViewModels.Splash;
using Newtonsoft.Json.Linq;
using MzNotificationsModels;
using Xamarin.Essentials;
using XLabs.Forms.Controls;
using BraroVan.Helpers;
using BraroVan.Models;

namespace BraroVan.Pages.SignInN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfilePage : EditProfilePageXaml
    {

        /// <summary>
        /// Guards OnAppearing so the subscriptions and picker seeding run only on the first
        /// appearance; every later appearance returns right after base.OnAppearing.
        /// </summary>
        private bool isAppearedForOnce = false;
        /// <summary>
        /// Last phone text accepted by numericTB_TextChanged; it is written back when a new value
        /// fails to parse.
        /// </summary>
        private string previousText = "";
        public EditProfilePage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// In edit mode the back press only leaves edit mode: it restores the toolbar back button
        /// and the title and returns true to consume the press. Otherwise the default navigation
        /// runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (ViewModel.IsEditMode == true)
            {
                ViewModel.IsEditMode = false;
                NavigationPage.SetHasBackButton(this, true);
                ViewModel.Title = "Profile";
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!isAppearedForOnce)
            {
                isAppearedForOnce = true;
            }
            else
            {
                return;
            }
            // Removing before adding keeps a single subscription; a handler added twice would run
            // twice per callback.
            ViewModel.SetSelectedIndexPickerAsHack -= SetSelectedIndexPickerAsHack;
            ViewModel.SetSelectedIndexPickerAsHack += SetSelectedIndexPickerAsHack;

            ViewModel.HideShowBackButton -= HideShowBackButton;
            ViewModel.HideShowBackButton += HideShowBackButton;


            // Placeholder date shown in the DOB picker when the member has no stored date of
            // birth.
            DateTime dtMinDateAllowed = new DateTime(2001, 1, 1);


            if (Xamarin.Forms.Device.RuntimePlatform != "UWP")
            {
                // Set before Date is assigned so OnDateSelected can recognise the event raised by
                // this assignment. When the member has no DOB, it then keeps the DOB empty instead
                // of saving the 2001-01-01 placeholder.
                ViewModel.InitializingDOBPickerOnPageLoad = true;
                if (ViewModel.CatalogMember.DateOfBirth == null)
                {
                    this.pkDOB.Date = dtMinDateAllowed;
                }
                else
                {
                    this.pkDOB.Date = Convert.ToDateTime(ViewModel.CatalogMember.DateOfBirth);
                }
            }


        }

        async void OnCountryCodeLabelTappedOld(object sender, EventArgs e)
        {
        }
        async void OnCountryCodeLabelTapped(object sender, EventArgs e)
        {

            ViewModel.RedirectToCountryListPage();
        }


        /// <summary>
        /// Any edit clears the three email error strings. Writing the trimmed text back raises
        /// TextChanged once more, but that pass finds nothing to trim and sets the same value, so
        /// it stops.
        /// </summary>
        async void OnTextChangedEmailAddress(object sender, TextChangedEventArgs e)
        {
            ViewModel.ErrorEmail = "";
            ViewModel.ErrorEmailAvailability = "";
            ViewModel.ErrorEmailText = "";
            if (!string.IsNullOrEmpty(txtEmail.Text))
            {
                txtEmail.Text = txtEmail.Text.Trim();
            }

        }

        async void OnEntryFocussed(object sender, EventArgs e)
        {
            Entry entry = (Entry)sender;

            var stringId = entry.ClassId;
            try
            {
                // The BoxView name drops the first three characters of ClassId and prefixes "bv",
                // e.g. "txtEmail" becomes "bvEmail". A null or too-short ClassId, or a missing
                // BoxView, throws here and is swallowed, so only the styling is skipped.
                var boxViewId = "bv" + stringId.Substring(3);
                var bv = this.FindByName<BoxView>(boxViewId);
                bv.Style = Resources["FocussedEntryBoxView"] as Style;
            }
            catch (Exception ex)
            {

            }

        }
        async void OnEntryUnfocussed(object sender, EventArgs e)
        {
            Entry entry = (Entry)sender;
            var stringId = entry.ClassId;

            // An empty email clears its errors and returns before the BoxView restyling below, so
            // that step does not run for it.
            if (entry.ClassId == "txtEmail")
            {
                if (txtEmail.Text == null || txtEmail.Text == "")
                {
                    ViewModel.ErrorEmail = "";
                    ViewModel.ErrorEmailText = "";
                    ViewModel.ErrorEmailAvailability = "";
                    return;
                }
                else
                {
                    // Availability is checked only when the edited address differs from
                    // App.member's current one and passes IsEmailValid. The await delays the
                    // restyling until the check completes.
                    if (App.member.EmailAddress != ViewModel.EditedMember.EmailAddress)
                    {
                        if (ViewModel.IsEmailValid(ViewModel.EditedMember.EmailAddress))
                        {
                            await ViewModel.IsEmailAvailable(ViewModel.EditedMember.EmailAddress);
                        }

                    }
                }
            }

            try
            {
                var boxViewId = "bv" + stringId.Substring(3);
                var bv = this.FindByName<BoxView>(boxViewId);
                bv.Style = Resources["UnfocussedEntryBoxView"] as Style;
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Labels act as focus targets here. Only ClassId "DOB" is handled, and it maps to "bvDOB"
        /// without the three-character stripping used for entries.
        /// </summary>
        async void OnStackFocussed(object sender, EventArgs e)
        {
            Label label = (Label)sender;
            var stringId = label.ClassId;
            if (stringId != "DOB")
            { return; }

            try
            {
                var boxViewId = "bv" + stringId;
                var bv = this.FindByName<BoxView>(boxViewId);
                bv.Style = Resources["FocussedEntryBoxView"] as Style;
            }
            catch (Exception ex)
            {

            }

        }

        async void OnStackUnfocussed(object sender, EventArgs e)
        {
            Label label = (Label)sender;
            var stringId = label.ClassId;

            if (stringId != "DOB")
            { return; }
            try
            {
                var boxViewId = "bv" + stringId;
                var bv = this.FindByName<BoxView>(boxViewId);
                bv.Style = Resources["UnfocussedEntryBoxView"] as Style;
            }
            catch (Exception ex)
            {

            }
        }



        async void OnTextChangedFirstName(object sender, TextChangedEventArgs e)
        {
            ViewModel.ErrorFirstName = "";
        }
        async void OnTextChangedLastName(object sender, TextChangedEventArgs e)
        {
            ViewModel.ErrorLastName = "";
        }

        /// <summary>
        /// Keeps text only if it parses as a non-negative double, so a decimal point is accepted.
        /// Example: "123" is stored as previousText; typing "12a" fails and the entry reverts to
        /// "123". Empty text resets previousText to "".
        /// </summary>
        async void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {

            if (string.IsNullOrEmpty(((Entry)sender).Text))
            {
                previousText = "";
                return;
            }

            double d = 0;
            if (double.TryParse(((Entry)sender).Text, out d) && d >= 0)
            {
                previousText = ((Entry)sender).Text;
                ViewModel.ErrorPhoneNo = "";
            }
            else
            {
                ((Entry)sender).Text = previousText;
            }

        }


        /// <summary>
        /// On UWP the gender picker is first made visible and its focus is queued on the main
        /// thread, so it runs after this handler returns. Other platforms focus it at once. For
        /// DOB, only non-UWP platforms focus pkDOB.
        /// </summary>
        void OnStackLayoutTapped(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;
            if (stackLayout.ClassId == "Gender")
            {
                if (Xamarin.Forms.Device.RuntimePlatform == "UWP")
                {
                    pkGender.IsVisible = true;
                }
                if (Xamarin.Forms.Device.RuntimePlatform == "UWP")
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        pkGender.Focus();
                    });
                }
                else
                {
                    pkGender.Focus();
                }
            }
            else if (stackLayout.ClassId == "DOB")
            {
                if (Xamarin.Forms.Device.RuntimePlatform == "UWP")
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                    });
                }
                else
                {
                    pkDOB.Focus();
                }
            }
        }
        /// <summary>
        /// Same behaviour as the row taps, keyed by the label's ClassId ("lblGender" or "lblDOB").
        /// </summary>
        void OnLabelTapped(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            if (lbl.ClassId == "lblGender")
            {
                if (Xamarin.Forms.Device.RuntimePlatform == "UWP")
                {
                    pkGender.IsVisible = true;
                }
                if (Xamarin.Forms.Device.RuntimePlatform == "UWP")
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        pkGender.Focus();
                    });
                }
                else
                {
                    pkGender.Focus();
                }
            }
            else if (lbl.ClassId == "lblDOB")
            {
                if (Xamarin.Forms.Device.RuntimePlatform == "UWP")
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                    });
                }
                else
                {
                    pkDOB.Focus();
                }
            }
        }
        /// <summary>
        /// Handles both pkDOB and pkDOBN. The first event after page load clears the load flag; if
        /// EditedMember has no DOB, the seeded date is treated as a placeholder and the DOB stays
        /// empty.
        /// </summary>
        void OnDateSelected(object sender, EventArgs e)
        {
            var picker = (DatePicker)sender;
            var stringId = picker.ClassId;
            if (picker.ClassId == "pkDOB" || picker.ClassId == "pkDOBN")
            {
                bool isOnLoad = false;
                if (ViewModel.InitializingDOBPickerOnPageLoad == true)
                {
                    ViewModel.InitializingDOBPickerOnPageLoad = false;
                    if (ViewModel.EditedMember.DateOfBirth == null)
                    {
                        isOnLoad = true;
                    }
                }

                // For a real choice, the date goes to both ViewModel.DateOfBirth and EditedMember.
                // The display uses "dd MMM yyyy", e.g. 5 March 1990 gives "05 Mar 1990" with the
                // current culture's month name.
                DateTime dtSelected = picker.Date;
                    if (!isOnLoad)
                    {
                        ViewModel.DateOfBirth = dtSelected;
                        ViewModel.EditedMember.DateOfBirth = dtSelected;
                        ViewModel.ErrorDateOfBirth = "";
                        ViewModel.DateOfBirthDisplay = Convert.ToDateTime(ViewModel.EditedMember.DateOfBirth).ToString("dd MMM yyyy");
                    }
                    if (isOnLoad)
                    {
                        ViewModel.DateOfBirth = null;
                        ViewModel.EditedMember.DateOfBirth = null;
                        ViewModel.ErrorDateOfBirth = "";
                        ViewModel.DateOfBirthDisplay = "";
                    }
            }
        }
        void OnDateSelectedTrial(object sender, EventArgs e)
        {
            var picker = (DatePicker)sender;
            var stringId = picker.ClassId;

        }
        void OnExtendedPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (ExtendedPicker)sender;
            var stringId = picker.ClassId;
            var selectedIndex = picker.SelectedIndex;

            // -1 means nothing is selected. Otherwise the item is cast to Gender and its GenderId
            // is stored on EditedMember.
            if (selectedIndex != -1 && picker.ClassId == "pkGender")
            {
                ViewModel.SelectedGender = (Gender)picker.ItemsSource[selectedIndex];
                ViewModel.EditedMember.Gender = ViewModel.SelectedGender.GenderId;
                ViewModel.ErrorGender = "";
            }
        }

        /// <summary>
        /// Called by the view model to select the member's stored gender. "M" maps to index 0 and
        /// "F" to index 1, so the picker's item order must match. Any other value leaves the
        /// selection unchanged.
        /// </summary>
        async void SetSelectedIndexPickerAsHack()
        {
            if (ViewModel.CatalogMember.Gender == "M")
            {
                this.pkGender.SelectedIndex = 0;
            }
            else if (ViewModel.CatalogMember.Gender == "F")
            {
                this.pkGender.SelectedIndex = 1;
            }
        }
        /// <summary>
        /// Lets the view model show or hide the navigation bar's back button for this page.
        /// </summary>
        async void HideShowBackButton(bool bln)
        {
            NavigationPage.SetHasBackButton(this, bln);
        }

        public Action CustomBackButtonAction { get; set; }

        /// <summary>
        /// Bindable bool that defaults to false, registered with ContentPage as its declaring type
        /// and read through EnableBackButtonOverride.
        /// </summary>
        public static readonly BindableProperty EnableBackButtonOverrideProperty =
                    BindableProperty.Create(propertyName: nameof(EnableBackButtonOverride),
                                            returnType: typeof(bool),
                                            declaringType: typeof(ContentPage),
                                            defaultValue: default(bool));

        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }
    }
}
