/*
 * Code-behind for a message form with a personal-details part; XAML events are dispatched on the
 * sender's ClassId and turned into writes on the bound view model. Taps focus the gender or
 * country picker or flip the AM/PM pair, and picker choices copy the item and its id into
 * CatalogShoppingPersonBasicDetails. The editor's length is graded into error flags. Date and time
 * entries keep their last accepted text and get it back when new input is rejected. The back
 * handler is attached to the view model on each appearance and either confirms leaving or returns
 * to the message view.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using BraroVan.ViewModels;
using System;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    
    public partial class MessageFormComboPage : MessageFormComboPageXaml
    {
        /// <summary>
        /// Last accepted text for each date/time entry, keyed by the entry's ClassId (DD, MM, YYYY,
        /// HRS, MIN). numericTB_TextChanged writes it back on rejected input and resets it to empty
        /// when the entry is cleared.
        /// </summary>
        string previousTextDD = "";
        string previousTextMM = "";
        string previousTextYYYY = "";
        string previousTextHRS = "";
        string previousTextMIN = "";

        public Action CustomBackButtonAction { get; set; }

        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }

        public MessageFormComboPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // The property defaults to false, so the action is assigned only when the XAML applied
            // by InitializeComponent has set it to true. The action runs the same back handler as
            // the view-model event.
            if (EnableBackButtonOverride)
            {
                CustomBackButtonAction = async () =>
                {
                    OnTopPageBarBackButtonClicked();
                };
            }
        }

        void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var oldValue = e.OldTextValue;
            var newValue = e.NewTextValue;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (ViewModel != null)
            {
                // Removing before adding keeps one subscription from this page even though
                // OnAppearing runs on every return to the page. Without it, each return would add
                // another handler and show the confirmation once more.
                ViewModel.OnTopPageBarBackButtonClicked -= OnTopPageBarBackButtonClicked;
                ViewModel.OnTopPageBarBackButtonClicked += OnTopPageBarBackButtonClicked;
            }
        }

        void OnStackLayoutTapped(object sender, EventArgs e)
        {
            var _layout = (StackLayout)sender;
            // ClassId values come from the XAML rows. AM and PM write the two flags as opposites,
            // so either tap leaves exactly one checked. Unknown ids do nothing.
            if (_layout.ClassId == "Gender")
            {
                pkGender.Focus();
            }
            else if (_layout.ClassId == "COB")
            {
                pkCOB.Focus();
            }
            else if(_layout.ClassId == "AM")
            {
                ViewModel.IsAMChecked = true;
                ViewModel.IsPMChecked = false;
            }
            else if (_layout.ClassId == "PM")
            {
                ViewModel.IsAMChecked = false;
                ViewModel.IsPMChecked = true;
            }
        }


        void OnLabelTapped(object sender, EventArgs e)
        {
            var _layout = (Label)sender;
            if (_layout.ClassId == "lblGender")
            {
                pkGender.Focus();
            }
            else if (_layout.ClassId == "lblCOB")
            {
                pkCOB.Focus();
            }
        }

        /// <summary>
        /// While the message view is showing, leaving needs a Yes and then pops without animation,
        /// and a No keeps the page. From any other view the press returns to the message view and
        /// its title instead of leaving.
        /// </summary>
        async void OnTopPageBarBackButtonClicked()
        {
            if (ViewModel.IsMessageFormVisible)
            {
                var answer = await DisplayAlert("Confirm !!", "Your order is not completed. Are you sure you want to close?", "Yes", "No");

                if (answer)
                {
                    await Navigation.PopAsync(false);
                }
            }
            else
            {
                ViewModel.IsMessageFormVisible = true;
                ViewModel.Title = "Write your message";
            }
        }

        void OnExtendedPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var pkControl = (ExtendedPicker)sender;
            var controlName = pkControl.ClassId;
            var tempIndex = pkControl.SelectedIndex;
            // SelectedIndex is -1 when nothing is picked, and that case is skipped so ItemsSource
            // is never indexed with it. The item is cast to the picker's element type, so pkGender
            // must hold GenderObj items and pkCOB CountryListCountry items, or the cast throws.
            if (tempIndex != -1)
            {
                if (pkControl.ClassId == "pkGender")
                {
                    ViewModel.SelectedGender = (GenderObj)pkControl.ItemsSource[tempIndex];
                    ViewModel.CatalogShoppingPersonBasicDetails.Gender = ViewModel.SelectedGender.GenderId;
                }
                if (pkControl.ClassId == "pkCOB")
                {
                    ViewModel.SelectedCountry = (CountryListCountry)pkControl.ItemsSource[tempIndex];
                    ViewModel.CatalogShoppingPersonBasicDetails.CountryId = ViewModel.SelectedCountry.CountryId;
                }
            }
        }

        async void OnSwitchToggled(object sender, ToggledEventArgs e)
        {
            if (sender is Switch switchCntrl)
            {
                // On hides the date inputs and sets RequestPujaDate, and off reverses both, so the
                // flag mirrors the switch. The change is raised for the whole details property so
                // bindings through it re-read the value.
                if (switchCntrl.IsToggled)
                {
                    ViewModel.IsDateOfPujaVisible = false;
                    ViewModel.CatalogShoppingPersonBasicDetails.RequestPujaDate = true;
                    ViewModel.OnPropertyChanged(nameof(ViewModel.CatalogShoppingPersonBasicDetails));
                }
                else
                {
                    ViewModel.IsDateOfPujaVisible = true;
                    ViewModel.CatalogShoppingPersonBasicDetails.RequestPujaDate = false;
                    ViewModel.OnPropertyChanged(nameof(ViewModel.CatalogShoppingPersonBasicDetails));
                }
            }
        }

        public void OnTabItemClicked(object sender, EventArgs e)
        {
            // Message shows the message view with its title; Details hands over to the view
            // model's redirect command with a null parameter.
            var _layout = (StackLayout)sender;
            if (_layout.ClassId == "Message")
            {
                ViewModel.IsMessageFormVisible = true;
                ViewModel.Title = "Write your message";
            }
            else if(_layout.ClassId == "Details")
            {
                ViewModel.ExecuteRedirectToBasicDetailsFormCommand(null);
            }
        }

        void Message_TextChanged(object sender, TextChangedEventArgs e)
        {
            Editor entry = sender as Editor;
            // Length counts every UTF-16 character, spaces and line breaks included. Example: 74
            // gives the minimum error, 75 to 500 inclusive is OK, and 501 gives the maximum error.
            // Each branch sets both flags and the text together, so they never disagree.
            ViewModel.MessageLength = entry.Text.Length;

            if (ViewModel.MessageLength < 75)
            {
                ViewModel.IsMessageLengthError = true;
                ViewModel.IsMessageLengthOK = false;
                ViewModel.MessageLengthError = "(Minimum 75 characters)";
            }
            else if (ViewModel.MessageLength > 500)
            {
                ViewModel.IsMessageLengthError = true;
                ViewModel.IsMessageLengthOK = false;
                ViewModel.MessageLengthError = "(Maximum 500 characters allowed)";
            }
            else
            {
                ViewModel.IsMessageLengthError = false;
                ViewModel.IsMessageLengthOK = true;
                ViewModel.MessageLengthError = "";
            }
        }

        async void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {

            var _control = (Entry)sender;
            // A cleared entry is allowed and forgets its remembered value, so a later rejected
            // input reverts to empty rather than to an older number.
            if (string.IsNullOrEmpty(((Entry)sender).Text))
            {
                if (_control.ClassId.ToString() == "DD")
                {
                    previousTextDD = "";
                }
                if (_control.ClassId.ToString() == "MM")
                {
                    previousTextMM = "";
                }
                if (_control.ClassId.ToString() == "YYYY")
                {
                    previousTextYYYY = "";
                }
                if (_control.ClassId.ToString() == "HRS")
                {
                    previousTextHRS = "";
                }
                if (_control.ClassId.ToString() == "MIN")
                {
                    previousTextMIN = "";
                }

                return;
            }

            double value;
            // Accepts any text double.TryParse reads as zero or more, so " 7" is trimmed to "7".
            // Negatives and non-numbers go to the else branch and get the remembered text back.
            // When trimming changes the text, setting Text raises TextChanged again and this
            // handler runs on the new value.
            if (double.TryParse(((Entry)sender).Text, out value) && value >= 0)
            {
                ((Entry)sender).Text = ((Entry)sender).Text.Trim();

                // Upper bounds are DD 31, MM 12, HRS 12 and MIN 59, and YYYY has none. Example:
                // with DD at "3", typing "35" gives 35 > 31, so the text returns to "3" and the
                // remembered value stays "3".
                if ((_control.ClassId.ToString() == "DD") && (value > 31))
                {
                    ((Entry)sender).Text = previousTextDD;
                    return;
                }
                else if ((_control.ClassId.ToString() == "MM") && (value > 12))
                {
                    ((Entry)sender).Text = previousTextMM;
                    return;
                }
                else if ((_control.ClassId.ToString() == "HRS") && (value > 12))
                {
                    ((Entry)sender).Text = previousTextHRS;
                    return;
                }
                else if ((_control.ClassId.ToString() == "MIN") && (value > 59))
                {
                    ((Entry)sender).Text = previousTextMIN;
                    return;
                }
                else if (_control.ClassId.ToString() == "DD")
                {
                    previousTextDD = ((Entry)sender).Text;
                }
                else if (_control.ClassId.ToString() == "MM")
                {
                    previousTextMM = ((Entry)sender).Text;
                }
                else if (_control.ClassId.ToString() == "YYYY")
                {
                    previousTextYYYY = ((Entry)sender).Text;
                }
                else if (_control.ClassId.ToString() == "HRS")
                {
                    previousTextHRS = ((Entry)sender).Text;
                }
                else if (_control.ClassId.ToString() == "MIN")
                {
                    previousTextMIN = ((Entry)sender).Text;
                }
            }
            else
            {
                if (_control.ClassId.ToString() == "DD")
                {
                    ((Entry)sender).Text = previousTextDD;
                }
                if (_control.ClassId.ToString() == "MM")
                {
                    ((Entry)sender).Text = previousTextMM;
                }
                if (_control.ClassId.ToString() == "YYYY")
                {
                    ((Entry)sender).Text = previousTextYYYY;
                }
                if (_control.ClassId.ToString() == "HRS")
                {
                    ((Entry)sender).Text = previousTextHRS;
                }
                if (_control.ClassId.ToString() == "MIN")
                {
                    ((Entry)sender).Text = previousTextMIN;
                }
            }

        }
    }
}
