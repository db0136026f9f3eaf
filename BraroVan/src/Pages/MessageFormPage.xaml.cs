/*
 * Code-behind for a message form with a personal-details part; XAML events are checked by the
 * sender's ClassId and turned into view-model changes. Taps focus the gender or country picker or
 * select AM or PM, and picker choices go into CatalogShoppingPersonBasicDetails with their ids. A
 * switch drives RequestPujaDate and the date fields' visibility, and the message length is graded
 * against a 75–500 character window. Five date/time entries keep their last accepted text in
 * fields so rejected input can be put back. The back handler is attached to the view model each
 * time the page appears.
 */
using System;
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using BraroVan.ViewModels;
using Xamarin.Essentials;
using BraroVan.Views.Shopping;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    // [XamlFilePath("Pages\\Shopping\\MessageFormPage.xaml")] (XamlG writes the path of MessageFormPage.xaml)
    public partial class MessageFormPage : MessageFormPageXaml
    {
        public Action CustomBackButtonAction { get; set; }
        /// <summary>
        /// Fallback text for each entry ClassId. It is updated only after input passes the numeric
        /// and range checks, and reset to empty when the entry is emptied.
        /// </summary>
        private string previousTextDD = "";
        private string previousTextMM = "";
        private string previousTextYYYY = "";
        private string previousTextHRS = "";
        private string previousTextMIN = "";

        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }

        public MessageFormPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Read after InitializeComponent, so the custom back action is created only when the
            // XAML has set this true; the default is false. The action runs the same confirmation
            // flow as the view-model event.
            if (EnableBackButtonOverride)
            {
                CustomBackButtonAction = new Action(async () =>
                {
                    this.OnTopPageBarBackButtonClicked();

                    return;
                });
            }
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            string oldString = e.OldTextValue;
            string newString = e.NewTextValue;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (ViewModel != null)
            {
                // Removing first keeps a single subscription across repeated OnAppearing calls.
                // Otherwise each reappearance would add one more handler and the dialog would open
                // several times.
                ViewModel.OnTopPageBarBackButtonClicked -= OnTopPageBarBackButtonClicked;
                ViewModel.OnTopPageBarBackButtonClicked += OnTopPageBarBackButtonClicked;
            }
        }

        private void OnStackLayoutTapped(object sender, EventArgs e)
        {
            var selectedStackLayout = (StackLayout)sender;
            // ClassId values come from the XAML rows. AM and PM are set as a complementary pair,
            // so one tap always leaves exactly one of them checked.
            if (selectedStackLayout.ClassId == "Gender")
            {
                pkGender.Focus();
            }
            else if (selectedStackLayout.ClassId == "COB")
            {
                pkCOB.Focus();
            }
            else if (selectedStackLayout.ClassId == "AM")
            {
                ViewModel.IsAMChecked = true;
                ViewModel.IsPMChecked = false;
            }
            else if (selectedStackLayout.ClassId == "PM")
            {
                ViewModel.IsAMChecked = false;
                ViewModel.IsPMChecked = true;
            }
        }

        private void OnLabelTapped(object sender, EventArgs e)
        {
            var selectedLabel = (Label)sender;
            // Tapping the caption label focuses the same picker as tapping its row.
            if (selectedLabel.ClassId == "lblGender")
            {
                pkGender.Focus();
            }
            else if (selectedLabel.ClassId == "lblCOB")
            {
                pkCOB.Focus();
            }
        }

        async void OnTopPageBarBackButtonClicked()
        {
            // On the message view, the page is popped without animation only after the user
            // confirms. On any other view, the press switches back to the message view and its
            // title instead.
            if (ViewModel.IsMessageFormVisible)
            {
                var answer = await this.DisplayAlert("Confirm !!", "Your order is not completed. Are you sure you want to close?", "Yes", "No");
                if (answer)
                {
                    Navigation.PopAsync(false);
                }
            }
            else
            {
                ViewModel.IsMessageFormVisible = true;
                ViewModel.Title = "Write your message";
            }
        }

        private void OnExtendedPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            ExtendedPicker extendedPicker = (ExtendedPicker)sender;
            var currentSelectedPicker = extendedPicker.ClassId;
            var selectedIndex = extendedPicker.SelectedIndex;
            // -1 means no item is selected and is ignored. Both the selected object and its id are
            // stored, the id inside CatalogShoppingPersonBasicDetails; the casts require matching
            // item types in each picker's ItemsSource.
            if (selectedIndex != -1)
            {
                if (currentSelectedPicker == "pkGender")
                {
                    ViewModel.SelectedGender = (GenderObj)extendedPicker.ItemsSource[selectedIndex];
                    ViewModel.CatalogShoppingPersonBasicDetails.Gender = ViewModel.SelectedGender.GenderId;
                }
                if (currentSelectedPicker == "pkCOB")
                {
                    ViewModel.SelectedCountry = (CountryListCountry)extendedPicker.ItemsSource[selectedIndex];
                    ViewModel.CatalogShoppingPersonBasicDetails.CountryId = ViewModel.SelectedCountry.CountryId;
                }
            }
        }

        private async void OnSwitchToggled(object sender, ToggledEventArgs e)
        {
            // The cast assumes the sender is a Switch. On sets RequestPujaDate and hides the date
            // inputs; off reverses both. The change is then raised by name for the details
            // property so bindings through that object refresh.
            if (((Switch)sender).IsToggled)
            {
                ViewModel.IsDateOfPujaVisible = false;               
                ViewModel.CatalogShoppingPersonBasicDetails.RequestPujaDate = true;
                ViewModel.OnPropertyChanged("CatalogShoppingPersonBasicDetails");
            }
            else
            {
                ViewModel.IsDateOfPujaVisible = true;
                ViewModel.CatalogShoppingPersonBasicDetails.RequestPujaDate = false;
                ViewModel.OnPropertyChanged("CatalogShoppingPersonBasicDetails");
            }
        }

        public void OnTabItemClicked(object sender, EventArgs e)
        {
            var selectedStackLayout = (StackLayout)sender;
            // Message reopens the message view; Details delegates to the view model's redirect
            // command, passing null.
            if (selectedStackLayout.ClassId == "Message")
            {
                ViewModel.IsMessageFormVisible = true;
                ViewModel.Title = "Write your message";
            }
            else if (selectedStackLayout.ClassId == "Details")
            {
                ViewModel.ExecuteRedirectToBasicDetailsFormCommand(null);
            }
        }

        private void Message_TextChanged(object sender, TextChangedEventArgs e)
        {
            var message = sender as Editor;
            // Three states by length. Below 75 (e.g. 40) flags the minimum error, above 500 (e.g.
            // 520) flags the maximum error, and 75–500 clears the error, marks the length OK and
            // empties the error text.
            ViewModel.MessageLength = message.Text.Length;
            if (ViewModel.MessageLength < 75)
            {
                ViewModel.IsMessageLengthError = true;
                ViewModel.IsMessageLengthOK = false;
                ViewModel.MessageLengthError = "(Minimum 75 characters)";
                return;
            }
            else if (ViewModel.MessageLength > 500)
            {
                ViewModel.IsMessageLengthError = true;
                ViewModel.IsMessageLengthOK = false;
                ViewModel.MessageLengthError = "(Maximum 500 characters allowed)";
                return;
            }
            else
            {
                ViewModel.IsMessageLengthError = false;
                ViewModel.IsMessageLengthOK = true;
                ViewModel.MessageLengthError = "";
            }
        }

        private async void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            var cEntry = ((Entry)sender);
            // An empty entry is accepted as is and forgets its fallback; the parse and range
            // checks run only on non-empty text.
            if (string.IsNullOrEmpty(((Entry)sender).Text))
            {
                if (cEntry.ClassId.ToString() == "DD")
                {
                    previousTextDD = "";
                }
                if (cEntry.ClassId.ToString() == "MM")
                {
                    previousTextMM = "";
                }
                if (cEntry.ClassId.ToString() == "YYYY")
                {
                    previousTextYYYY = "";
                }

                if (cEntry.ClassId.ToString() == "HRS")
                {
                    previousTextHRS = "";
                }
                if (cEntry.ClassId.ToString() == "MIN")
                {
                    previousTextMIN = "";
                }  
            }
            else
            {
                double val = 0;
                // Non-numeric or negative text is undone by restoring the fallback: typing a
                // letter after "12" gives "12a", which fails to parse and goes back to "12". When
                // trimming changes the text, setting it raises TextChanged again and this handler
                // runs on the trimmed value.
                if (double.TryParse(((Entry)sender).Text, out val) && val >= 0)
                {
                    ((Entry)sender).Text = ((Entry)sender).Text.Trim();
                    // Range limits are DD ≤ 31, MM ≤ 12, HRS ≤ 12 and MIN ≤ 59, and YYYY only has
                    // to be non-negative. Out-of-range input reverts and returns before the
                    // fallback is updated.
                    if (cEntry.ClassId.ToString() == "DD" && val > 31)
                    {
                        ((Entry)sender).Text = previousTextDD;
                        return;
                    }
                    else if (cEntry.ClassId.ToString() == "MM" && val > 12)
                    {
                        ((Entry)sender).Text = previousTextMM;
                        return;
                    }
                    else if (cEntry.ClassId.ToString() == "HRS" && val > 12)
                    {
                        ((Entry)sender).Text = previousTextHRS;
                        return;
                    }
                    else if (cEntry.ClassId.ToString() == "MIN" && val > 59)
                    {
                        ((Entry)sender).Text = previousTextMIN;
                        return;
                    }
                    // Reached only by in-range text, which becomes the new fallback for its field.
                    if (cEntry.ClassId.ToString() == "DD")
                    {
                        previousTextDD = ((Entry)sender).Text;
                    }
                    if (cEntry.ClassId.ToString() == "MM")
                    {
                        previousTextMM = ((Entry)sender).Text;
                    }
                    if (cEntry.ClassId.ToString() == "YYYY")
                    {
                        previousTextYYYY = ((Entry)sender).Text;
                    }
                    if (cEntry.ClassId.ToString() == "HRS")
                    {
                        previousTextHRS = ((Entry)sender).Text;
                    }
                    if (cEntry.ClassId.ToString() == "MIN")
                    {
                        previousTextMIN = ((Entry)sender).Text;
                    }
                }
                else
                {
                    if (cEntry.ClassId.ToString() == "DD")
                    {
                        ((Entry)sender).Text = previousTextDD;
                    }
                    if (cEntry.ClassId.ToString() == "MM")
                    {
                        ((Entry)sender).Text = previousTextMM;
                    }
                    if (cEntry.ClassId.ToString() == "YYYY")
                    {
                        ((Entry)sender).Text = previousTextYYYY;
                    }
                    if (cEntry.ClassId.ToString() == "HRS")
                    {
                        ((Entry)sender).Text = previousTextHRS;
                    }
                    if (cEntry.ClassId.ToString() == "MIN")
                    {
                        ((Entry)sender).Text = previousTextMIN;
                    }
                }
            }
        }
    }
}
