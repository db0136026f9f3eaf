/*
 * Code-behind for a sign-up form: it keeps the entry fields tidy as the user types, clears or runs
 * validation through the view model, and builds a Member from the fields when sign-up is pressed.
 * On each appearance it re-attaches two view model events, one of which opens the email
 * verification page once a code has been sent. It then strips sign-in pages from the navigation
 * stack. Country selection, error text and submission all go through the bound view model, so this
 * page mostly gathers input and forwards it.
 */
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.ViewModels;
using BraroVan.ViewModels.Splash;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Button = Xamarin.Forms.Button;
using Entry = Xamarin.Forms.Entry;

namespace BraroVan.Pages.SignInN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpNPage : BraroVan.Pages.SignInN.SignUpNPageXaml
    {
        /// <summary>
        /// Last text accepted by the numeric entry handler; a rejected edit is rolled back to this
        /// value. It is one field, so every entry using that handler shares it.
        /// </summary>
        private string previousText = "";
        /// <summary>
        /// Toolbar item that is added while a country list is shown and removed afterwards.
        /// </summary>
        private ToolbarItem closeButton;

        public SignUpNPage()
        {
            InitializeComponent();
        }

        public System.Action CustomBackButtonAction { get; set; }

        /// <summary>
        /// Stored in a bindable property rather than a plain field, so XAML and bindings can set
        /// it.
        /// </summary>
        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }

        /// <summary>
        /// While the country code panel is open, back closes the panel and restores the title.
        /// Returning true consumes the press, so the page stays on the stack. Otherwise the default
        /// back handling runs.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (ViewModel.IsCountryCodesPanelVisible)
            {
                HideCountriesPanel();
                ViewModel.Title = "Sign up";
                return true;
            }
            return base.OnBackButtonPressed();
        }

        #region "Page Methods"

        protected void CheckEmbeddedResources()
        {

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs every time the page becomes visible. Removing each handler before
            // adding it keeps one subscription, so an event does not fire the same handler twice
            // after the user comes back to this page.
            ViewModel.HideCountriesPanelEvent -= HideCountriesPanel;
            ViewModel.HideCountriesPanelEvent += HideCountriesPanel;

            ViewModel.OnEmailOTPSent -= OnEmailOTPSent;
            ViewModel.OnEmailOTPSent += OnEmailOTPSent;

            #region "remove signin/signup from the stack if exists"
            // The cast throws InvalidCastException if the app's MainPage is any other type than
            // CRMNavigationPage.
            await ((CRMNavigationPage)(App.CurrentApp.MainPage)).RemoveSignInPagesIfExist();
            #endregion
        }

        private async void RemoveCloseButton()
        {
            
            ToolbarItems.Remove(closeButton);        
        }

        private async void AddCloseButton()
        {
           
            ToolbarItems.Add(this.closeButton);
            // The toolbar item runs the view model's command for closing the country list.
            closeButton.Command = ViewModel.CloseCountryListCommand;
        }
        #endregion

        #region "Services"

        private async void OnEmailOTPSent()
        {
            // The verification page gets its own view model, built from the member collected here.
            // It shares this page's Navigation and ReturnPageObj, so it can carry on the same
            // navigation flow.
            await Navigation.PushAsync(new VerifyEmailPage() { BindingContext = new VerifyEmailViewModel(ViewModel.CatalogMember, null) { Navigation=Navigation, ReturnPageObj=ViewModel.ReturnPageObj } });
        }

        #endregion

        #region "Events for Countries List"
        private async void HideCountriesPanel()
        {
        }

       private void OnCountryCodeLabelTapped(object sender, EventArgs e)
        {
            ViewModel.RedirectToCountryListPage();
        }

        private async void OnCountryListItemTapped(object sender, ItemTappedEventArgs e)
        {

            obCountry obj = (obCountry)e.Item;
            // A list item named "DUMMY" does nothing when tapped; every other item is passed to
            // the selection command. The cast throws if an item is not an obCountry.
            if (obj.Name == "DUMMY")
            {
                return;
            }
            ViewModel.OnCountrySelectedCommand.Execute(obj);
        }
        #endregion

        #region "Button Events"

        [Obsolete("Deprecated as on 26122109")]
        private async void OnSignUpClick(object sender, EventArgs e)
        {
            ViewModel.ErrorFacebookLogin = "";
            var member = new Member();
            member.SiteId = App.SiteId;
            member.EmailAddress = txtEmail.Text;

            Models.PhoneOb phone = new Models.PhoneOb();
            phone.PhoneNoWoC = txtPhoneNo.Text;
            phone.Country.ISO = ViewModel.SelectedCountry.ISO;
            phone.Country.Code = ViewModel.SelectedCountry.Code;
            member.Phones.Add(phone);

            member.Password = txtPassword.Text;
            ViewModel.FullName = txtFullName.Text;
            string fullName = txtFullName.Text;
            if (fullName != null && fullName.Trim() != "")
            {
                string trimmedName = fullName.Trim();
                // Splits at the first space: "Ana Maria Lopez" gives FirstName "Ana" and LastName
                // "Maria Lopez". A single word becomes FirstName with an empty LastName.
                if (trimmedName.Contains(" "))
                {
                    member.FirstName = trimmedName.Split(' ')[0];
                    member.LastName = trimmedName.Substring(member.FirstName.Length).Trim();
                }
                else
                {
                    member.FirstName = fullName;
                    member.LastName = "";
                }
            }

            if (ViewModel.SelectedGender != null)
            {
                member.Gender = ViewModel.SelectedGender.GenderId;
            }
            if (ViewModel.DateOfBirth != null)
            {
                member.DateOfBirth = Convert.ToDateTime(ViewModel.DateOfBirth);
            }

            // The verification email is sent only when the form check reports no errors.
            bool hasErrors = await ViewModel.IsErrorExistsInFormFields(member);
            if (!hasErrors)
            {
                ViewModel.ExecuteSendMailForVerifyingEmailCommand(member);
            }
        }

        private async void OnSignUpClickNew(object sender, EventArgs e)
        {
            // The button stays disabled while the member is built and submitted; finally turns it
            // back on on every path, including a swallowed exception.
            Button btn = (Button)sender;
            #region try-catch
            try
            {
                btn.IsEnabled = false;
                ViewModel.ErrorFacebookLogin = "";
                var mbr = new Member();
                mbr.SiteId = App.SiteId;
                mbr.EmailAddress = txtEmail.Text;

                Models.PhoneOb PhoneOb = new Models.PhoneOb();
                PhoneOb.PhoneNoWoC = txtPhoneNo.Text;
                PhoneOb.Country.ISO = ViewModel.SelectedCountry.ISO;
                PhoneOb.Country.Code = ViewModel.SelectedCountry.Code;
                mbr.Phones.Add(PhoneOb);

                mbr.Password = txtPassword.Text;
                ViewModel.FullName = txtFullName.Text;
                if (txtFullName.Text != null && txtFullName.Text.Trim() != "")
                {
                    if (txtFullName.Text.Trim().Contains(" "))
                    {
                        mbr.FirstName = txtFullName.Text.Trim().Split(' ')[0];
                        mbr.LastName = txtFullName.Text.Trim().Substring(mbr.FirstName.Length).Trim();
                    }
                    else
                    {
                        mbr.FirstName = txtFullName.Text;
                        mbr.LastName = "";
                    }
                }

                if (ViewModel.SelectedGender != null)
                {
                    mbr.Gender = ViewModel.SelectedGender.GenderId;
                }
                if (ViewModel.DateOfBirth != null)
                {
                    mbr.DateOfBirth = Convert.ToDateTime(ViewModel.DateOfBirth);
                }


                // On a first submit, the new member is stored as it is. On a later submit, the
                // email verification flag, EmailToVerifyId and the first phone's verified flag are
                // copied over from the earlier member. This keeps verification done earlier from
                // being lost when the fields are submitted again.
                if (ViewModel.CatalogMember == null)
                {
                    ViewModel.CatalogMember = mbr;
                }
                else
                {
                    var IsEmailVerified = ViewModel.CatalogMember.IsEmailVerified;
                    var EmailToVerifyId = ViewModel.CatalogMember.EmailToVerifyId;
                    bool IsPhoneNoVerified = false;
                    if (ViewModel.CatalogMember.Phones.Count > 0)
                    {
                        IsPhoneNoVerified = ViewModel.CatalogMember.Phones[0].IsVerified;
                    }

                    ViewModel.CatalogMember = mbr;
                    ViewModel.CatalogMember.IsEmailVerified = IsEmailVerified;
                    ViewModel.CatalogMember.EmailToVerifyId = EmailToVerifyId;
                    // Always true here, because mbr was given one phone above.
                    if (ViewModel.CatalogMember.Phones.Count > 0)
                    {
                        ViewModel.CatalogMember.Phones[0].IsVerified = IsPhoneNoVerified;
                    }
                }


                ViewModel.SignUpNewCommand.Execute(null);
                return;
            }
            #endregion
            #region catch
            catch (Exception)
            {
                return;
            }
            #endregion
            #region finally
            finally
            {
                btn.IsEnabled = true;
            }
            #endregion
        }

        #endregion

        #region "Entry Events"
        private async void OnEntryUnfocussed(object sender, EventArgs e)
        {
            Entry entry = (Entry)sender;
            // ClassId set in XAML picks which field's rules apply; an entry with no ClassId is
            // ignored.
            string entryId = entry.ClassId;

            if (entry.ClassId != null)
            {
                if (entryId == "txtEmail")
                {
                    // An empty field clears its errors instead of being flagged when it loses
                    // focus.
                    if (txtEmail.Text == null || txtEmail.Text == "")
                    {
                        ViewModel.ErrorEmail = "";
                        ViewModel.ErrorEmailText = "";
                        ViewModel.ErrorEmailAvailability = "";
                    }
                    else
                    {
                        // The availability check runs only after the address passes the format
                        // check.
                        if (ViewModel.IsEmailValid())
                        {
                            ViewModel.IsEmailAvailable();
                        }
                    }

                }
                else if (entryId == "txtPassword")
                {
                    if (txtPassword.Text == null || txtPassword.Text == "")
                    {
                        ViewModel.ErrorPassword = "";
                        ViewModel.ErrorPasswordText = "";
                    }
                    else
                    {
                        await ViewModel.IsPasswordValid(txtPassword.Text);
                    }

                }
            }
        }
        #endregion

        #region "Text Changed"
        private async void OnTextChangedEmailAddress(object sender, TextChangedEventArgs e)
        {
            ViewModel.ErrorEmail = "";
            ViewModel.ErrorEmailAvailability = "";
            ViewModel.ErrorEmailText = "";
        }

        private async void OnTextChangedPassword(object sender, TextChangedEventArgs e)
        {
            ViewModel.ErrorPassword = "";
            ViewModel.ErrorPasswordText = "";

            // Setting Text raises TextChanged again. On that second pass the text is already
            // trimmed, so the value does not change and the calls stop. Typing "ab " leaves "ab".
            txtPassword.Text = txtPassword.Text.Trim();
        }

        private async void OnTextChangedFullName(object sender, TextChangedEventArgs e)
        {
            ViewModel.ErrorFullName = "";
            // Leading spaces are removed, and runs of spaces shrink through repeated TextChanged
            // passes. Three spaces become two on the first Replace, and the Text change then
            // triggers one more pass that leaves one.
            txtFullName.Text = txtFullName.Text.TrimStart();
            if (txtFullName.Text.Contains("  "))
            {
                txtFullName.Text = txtFullName.Text.Replace("  ", " ");
            }
        }

        private async void OnTextChangedFirstName(object sender, TextChangedEventArgs e)
        {
            ViewModel.ErrorFirstName = "";
        }

        private async void OnTextChangedLastName(object sender, TextChangedEventArgs e)
        {
            ViewModel.ErrorLastName = "";
        }

        private async void numericTB_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing the field resets the rollback value, so the next accepted input starts
            // fresh.
            if (string.IsNullOrEmpty(((Entry)sender).Text))
            {
                previousText = "";
            }
            else
            {
                double number;
                // TryParse uses the current culture, so "12", "1.5" and " 7 " are accepted. "12a"
                // fails, and "-3" parses but is negative, so both are replaced by previousText.
                bool isNumber = Double.TryParse(((Entry)sender).Text, out number);

                if (isNumber && number >= 0)
                {
                    ((Entry)sender).Text = ((Entry)sender).Text.Trim();
                    previousText = ((Entry)sender).Text;
                    ViewModel.ErrorPhoneNo = "";
                }
                else
                {
                    ((Entry)sender).Text = previousText;
                }
            }
        }
        #endregion

        #region "Text Button Events - Start"

        private async void ShowPasswordClick(object sender, EventArgs e)
        {
            // Both values flip on every click, so the masking and the view model flag stay in step
            // as long as they start out matching.
            txtPassword.IsPassword = !txtPassword.IsPassword;
            ViewModel.IsShowPasswordOn = !ViewModel.IsShowPasswordOn;
        }

        private async void OnSignInClicked(object sender, EventArgs e)
        {
            StackLayout stk = (StackLayout)sender;
            try
            {
                // The StackLayout is disabled while the push is awaited, so repeated taps cannot
                // push several sign-in pages; finally re-enables it even if navigation throws.
                stk.IsEnabled = false;
                #region "New"               
                await Navigation.PushAsync(new SignInNPage() { BindingContext = new SignInNViewModel(false, null) { Navigation = this.Navigation } });

                #endregion
                return;
            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                stk.IsEnabled = true;
            }


        }

        #endregion
    }
}
