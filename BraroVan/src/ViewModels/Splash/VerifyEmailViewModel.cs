/*
 * Drives a page that proves a user owns an email address: it mails a one-time code and checks the
 * code the user types back. The small Month, Day, Year, Gender and Country classes are plain
 * bindable data holders. The view model's constructor schedules a one-shot send of the code unless
 * the address is already in App.EmailsWhereOTPIsSent. The send command, in sign-up mode, first
 * checks that the address is free, then calls DataService.SendOTP and records the address in that
 * shared list. The verify command calls DataService.VerifyOTPV1, records the address in
 * App.VerifiedEmailsList, marks the member verified and then runs the command that hands an
 * obEmail to the previous page's view model and raises PopMe. The inherited IsBusy flag is shared
 * by all commands, so only one of them does work at a time.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Views;
using Xamarin.Forms;

using BraroVan.Helpers;
using BraroVan.Helpers.General;

using BraroVan.ViewModels.Base;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace BraroVan.ViewModels.Splash
{
    /// <summary>
    /// A name/id pair whose constructor sets both values to empty strings, so bound views never see
    /// null; Day, Year and Gender below have the same shape.
    /// </summary>
    public class Month
    {
        public Month()
        {
            this.MonthName = this.MonthId = string.Empty;
        }
        public string MonthName { get; set; }

        public string MonthId { get; set; }
    }

    public class Day
    {
        public Day()
        {
            this.DayName = this.DayId = string.Empty;
        }
        public string DayName { get; set; }

        public string DayId { get; set; }
    }
    public class Year
    {
        public Year()
        {
            this.YearName = this.YearId = string.Empty;
        }
        public string YearName { get; set; }

        public string YearId { get; set; }
    }
    public class Gender
    {
        public Gender()
        {
            this.GenderName = this.GenderId = string.Empty;
        }
        public string GenderName { get; set; }

        public string GenderId { get; set; }
    }

    /// <summary>
    /// Has no constructor, so ISO, Code and Name stay null until set.
    /// </summary>
    public class Country
    {
        public string ISO { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }

        public string DisplayName
        {
            get
            {
                // Joins name and code for display, e.g. Name "Canada" and Code "+1" give "Canada
                // (+1)"; a null part is concatenated as an empty string.
                return Name + " (" + Code + ")";
            }
        }
    }
    /// <summary>
    /// Each property setter below stores its value and raises OnPropertyChanged with the property's
    /// name, so views bound to these flags redraw as the commands change them.
    /// </summary>
    public class VerifyEmailViewModel : BaseViewModel
    {
        /// <summary>
        /// The member being verified; its EmailAddress is the address a code is sent to and checked
        /// against, and its Id, when present, goes out as UserId.
        /// </summary>
        Member catalogMember;
        string oTPSentToEmailAddress;

        List<Country> listCountry;
        Country selectedCountry;

        string email;
        string errorEmail;
        string errorMessage;

        bool isEmailInEditMode;

        bool isResending;
        bool isSendingOTPUnsuccesful;
        bool isResentStatusVisible;
        bool isResent;

        bool isOTPIncorrect;

        bool isVerifying;
        bool isVerified;

        string verificationCode;
        /// <summary>
        /// Counts sends; it starts at 1 and each request carries one more than the current value.
        /// </summary>
        int resendCount;

        bool isErrorEmail;
        bool isSignUpOnLoading = false;

        //================ Only while sign up... (start)

        bool isEmailAvailable;
        /// <summary>
        /// Message shown for the email field: blank for empty or whitespace input, text for a bad
        /// format or a taken address.
        /// </summary>
        string errorEmailText;

        //================ Only while sign up... (end)

        VerifyEmailFor verifyEmailFor;

        /// <summary>
        /// Receives the obEmail result through OnValueReceivedFromPushedPage once the flow ends; it
        /// is null when the caller passed no view model.
        /// </summary>
        public BaseViewModel PreviousPageViewModel;
        DataService _DataService;


        public string Name
        {
            get { return "Sign Up"; }
        }


        //================  Propertys (start)

        public Member CatalogMember
        {
            get { return catalogMember; }
            set { catalogMember = value; OnPropertyChanged("CatalogMember"); }
        }

        public string OTPSentToEmailAddress
        {
            get { return oTPSentToEmailAddress; }
            set { oTPSentToEmailAddress = value; OnPropertyChanged("OTPSentToEmailAddress"); }
        }

        public List<Country> ListCountry
        {
            get { return listCountry; }
            set { listCountry = value; OnPropertyChanged("ListCountry"); }
        }

        public Country SelectedCountry
        {
            get { return selectedCountry; }
            set { selectedCountry = value; OnPropertyChanged("SelectedCountry"); }
        }
        public string Email
        {
            get { return email; }
            set { email = value; OnPropertyChanged("Email"); }
        }

        public string ErrorEmail
        {
            get { return errorEmail; }
            set { errorEmail = value; OnPropertyChanged("ErrorEmail"); }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; OnPropertyChanged("ErrorMessage"); }
        }

        public bool IsEmailInEditMode
        {
            get { return isEmailInEditMode; }
            set { isEmailInEditMode = value; OnPropertyChanged("IsEmailInEditMode"); }
        }
        public bool IsResending
        {
            get { return isResending; }
            set { isResending = value; OnPropertyChanged("IsResending"); }
        }

        public bool IsSendingOTPUnsuccesful
        {
            get { return isSendingOTPUnsuccesful; }
            set { isSendingOTPUnsuccesful = value; OnPropertyChanged("IsSendingOTPUnsuccesful"); }
        }

        public bool IsResentStatusVisible
        {
            get { return isResentStatusVisible; }
            set { isResentStatusVisible = value; OnPropertyChanged("IsResentStatusVisible"); }
        }

        public bool IsResent
        {
            get { return isResent; }
            set { isResent = value; OnPropertyChanged("IsResent"); }
        }


        public bool IsOTPIncorrect
        {
            get { return isOTPIncorrect; }
            set { isOTPIncorrect = value; OnPropertyChanged("IsOTPIncorrect"); }
        }


        public bool IsVerifying
        {
            get { return isVerifying; }
            set { isVerifying = value; OnPropertyChanged("IsVerifying"); }
        }

        public bool IsVerified
        {
            get { return isVerified; }
            set { isVerified = value; OnPropertyChanged("IsVerified"); }
        }


        public string VerificationCode
        {
            get { return verificationCode; }
            set { verificationCode = value; OnPropertyChanged("VerificationCode"); }
        }


        public int ResendCount
        {
            get { return resendCount; }
            set { resendCount = value; OnPropertyChanged("ResendCount"); }
        }


        public bool IsErrorEmail
        {
            get { return isErrorEmail; }
            set { isErrorEmail = value; OnPropertyChanged("IsErrorEmail"); }
        }

        public bool IsSignUpOnLoading
        {
            get { return isSignUpOnLoading; }
            set { isSignUpOnLoading = value; OnPropertyChanged("IsSignUpOnLoading"); }
        }

        //================ Only while sign up... (start)

        public bool IsEmailAvailable
        {
            get { return isEmailAvailable; }
            set { isEmailAvailable = value; OnPropertyChanged("IsEmailAvailable"); }
        }

        public string ErrorEmailText
        {
            get { return errorEmailText; }
            set { errorEmailText = value; OnPropertyChanged("ErrorEmailText"); }
        }

        //================ Only while sign up... (end)

        public VerifyEmailFor VerifyEmailFor
        {
            get { return verifyEmailFor; }
            set { verifyEmailFor = value; OnPropertyChanged("VerifyEmailFor"); }
        }


        //================  Propertys (end)




        #region Constructors
        public VerifyEmailViewModel(Member _member, BaseViewModel _prevPageViewModel = null) : base(null, null)
        {
            this.Title = "Verify email";

            var nav = this.Navigation;

            this.CatalogMember = _member;
            this.PreviousPageViewModel = _prevPageViewModel;

            // With 1 here, the first request sends ResendCount 2, and a successful send raises the
            // stored value to 2 so the next request sends 3.
            this.ResendCount = 1;

            this.IsSignUpOnLoading = false;

            // Created up front so later Contains checks on the shared list have an object to work
            // with.
            if (App.VerifiedEmailsList == null)
            {
                App.VerifiedEmailsList = new List<VerifiedEmail>();
            }

            _DataService = new DataService();

            // Both start as the member's current address; Email is the editable copy,
            // OTPSentToEmailAddress the one shown as the target.
            OTPSentToEmailAddress = this.CatalogMember.EmailAddress;
            Email = this.CatalogMember.EmailAddress;

            // The callback returns false on both branches, so Device.StartTimer runs it once,
            // about 50 ms after construction, instead of repeating.
            Device.StartTimer(TimeSpan.FromMilliseconds(50), delegate
            {
                bool _sendOTP = false;
                // The flag is set when this address already got a code during this app run, in
                // which case no new code is sent.
                if ((App.EmailsWhereOTPIsSent != null) && (App.EmailsWhereOTPIsSent.Contains(this.CatalogMember.EmailAddress)))
                {
                    _sendOTP = true;
                }
                
                if (!_sendOTP)
                {
                    SendOTPCommand.Execute(null);
                    return false;
                }
                else
                {
                    // For an address already sent to, only IsResent is set, so the page shows the
                    // sent state without another request.
                    IsResent = true;
                    return false;
                }
            });
        }
        #endregion Constructors




        #region Events

        public event Action PopMe;
        public event Action GoToVerifyMobilePage;

        #endregion




        #region Page Functions

        public void GoToHomePage()
        {
            // Resets navigation to the root page through App.GoToRootSolo with the inherited
            // ReturnPageObj.
            App.GoToRootSolo(ReturnPageObj);
        }

        public async Task<string> GetMessengerIdFromLocalDB()
        {
            var m = await App.MyLocalDatabase.ReadMessengerIdAsString();
            // Treats an empty string the same as a missing id, so callers only need a null check.
            if (m == null || m == "")
            {
                return null;
            }
            else
            {
                return m;
            }
        }
        public async Task<bool> InsertMessengerInfoInLocalDB(obMessenger obMessengerInput)
        {
            return await App.MyLocalDatabase.AddMessengerInfo(obMessengerInput);
        }


        /// <summary>
        /// Sends only the email address to get a token; returns null when the service's token lacks
        /// either Id or AccessToken, so callers can test one value.
        /// </summary>
        async Task<Token> GenerateAccessTokenFromEmail(string email)
        {
            Token token = new Token();

            token.EmailAddress = email;

            token = await _DataService.GenerateAccessTokenAsync(token);

            if (token.Id == null || token.AccessToken == null)
            {
                return null;
            }
            else
            {
                return token;
            }
        }

        #endregion Page Functions




        #region Page Commands

        Command sendOTPCommand;
        public Command SendOTPCommand
        {
            get { return sendOTPCommand ?? (sendOTPCommand = new Command(ExecuteSendOTPCommand)); }
        }
        /// <summary>
        /// Validates Email, sends a code and sets the status flags the page shows; the finally
        /// block decides whether the email field reopens for editing.
        /// </summary>
        private async void ExecuteSendOTPCommand()
        {
            // IsBusy is shared with the other commands, so a send is ignored while any of them
            // runs; every exit after this line must clear it.
            if (IsBusy) { return; }
            IsBusy = true;

            IsErrorEmail = false;
            if (!IsEmailValid())
            {
                // Leaving here skips the try block and its finally, so the flag is cleared by
                // hand.
                IsBusy = false;
                return;
            }

            IsResending = true;
            IsResentStatusVisible = false;
            IsEmailInEditMode = false;
            IsSendingOTPUnsuccesful = false;

            IsResent = true;

            // The command has no canExecute delegate, so this only tells bound controls to
            // re-query; re-entry is actually blocked by IsBusy.
            SendOTPCommand.ChangeCanExecute();
            try
            {
                // Only sign-up checks availability; a taken address returns early, which still
                // runs finally and reopens the field for editing.
                if (VerifyEmailFor == VerifyEmailFor.SignUp)
                {
                    if (!(await _DataService.IsEmailAvailable(Email)))
                    {
                        IsEmailAvailable = false;
                        ErrorEmailText = "Not available";
                        IsErrorEmail = true;

                        return;
                    }


                    // The address is copied into the member only after it is confirmed free, so
                    // the request below and the later verification use the edited value.
                    this.CatalogMember.EmailAddress = Email;

                    IsEmailAvailable = true;
                    ErrorEmailText = "";
                }


                obOTP obOTPPram = new obOTP();
                // A missing or empty member Id is sent as an empty UserId.
                if ((this.CatalogMember.Id == null) || (this.CatalogMember.Id == ""))
                {
                    obOTPPram.UserId = "";
                }
                else
                {
                    obOTPPram.UserId = this.CatalogMember.Id;
                }
                obOTPPram.OTPCommMode = OTPCommMode.Email;
                obOTPPram.EmailAddress = CatalogMember.EmailAddress;
                // Sends the next count rather than the current one; ResendCount itself only moves
                // after the service reports success.
                obOTPPram.ResendCount = ResendCount + 1;
                obOTPPram.SiteId = App.SiteId;

                GenObj _genObj = new GenObj();
                _genObj = await _DataService.SendOTP(obOTPPram);
                if (_genObj.ReturnStatus == ReturnStatus.Successful)
                {
                    ResendCount += 1;
                    IsResent = true;
                    OTPSentToEmailAddress = CatalogMember.EmailAddress;
                    IsSendingOTPUnsuccesful = false;
                    
                    // The list is shared through App, so the constructor's check on a later page
                    // finds this address and does not send again.
                    if (App.EmailsWhereOTPIsSent == null)
                    {
                        App.EmailsWhereOTPIsSent = new List<string>();
                    }
                    if (!App.EmailsWhereOTPIsSent.Contains(CatalogMember.EmailAddress))
                    {
                        App.EmailsWhereOTPIsSent.Add(CatalogMember.EmailAddress);
                    }
                }
                else
                {
                    IsResent = false;
                    IsSendingOTPUnsuccesful = true;
                }
            }
            catch (Exception)
            {
                IsResent = false;
                IsSendingOTPUnsuccesful = true;
            }
            finally
            {
                // Runs after success, failure, exception and the early availability return alike.
                IsBusy = false;
                IsResending = false;
                IsResentStatusVisible = true;

                // A taken address in sign-up mode opens the field for editing and hides the status
                // line; after the assignments below IsResent ends true and IsSendingOTPUnsuccesful
                // false. This branch also runs when the availability check threw while
                // IsEmailAvailable was still false.
                if (VerifyEmailFor == VerifyEmailFor.SignUp && !IsEmailAvailable)
                {
                    IsEmailInEditMode = true;

                    IsResent = false;
                    IsResentStatusVisible = false;
                    IsResent = true;
                    IsSendingOTPUnsuccesful = false;
                }
                else
                {
                    // Otherwise the field reopens only when the send failed, so the user can
                    // correct the address and try again.
                    if (IsResent) //if success
                    {
                        IsEmailInEditMode = false;
                    }
                    else //if failure...
                    {
                        IsEmailInEditMode = true;
                    }
                }
                SendOTPCommand.ChangeCanExecute();
            }
        }


        Command verifyOTPCommand;
        public Command VerifyOTPCommand
        {
            get { return verifyOTPCommand ?? (verifyOTPCommand = new Command(ExecuteVerifyOTPCommand)); }
        }
        /// <summary>
        /// Does nothing for a null or empty code; otherwise checks the code with the service and,
        /// on success, records the address and moves back to the previous page.
        /// </summary>
        private async void ExecuteVerifyOTPCommand()
        {
            if ((VerificationCode == null) || (VerificationCode == ""))
            {
            }
            else
            {
                if (IsBusy) { return; }
                IsBusy = true;
                IsVerifying = true;
                IsOTPIncorrect = false;

                VerifyOTPCommand.ChangeCanExecute();
                try
                {
                    obOTP obOTPPram = new obOTP();
                    // Same UserId rule as in the send command: a missing or empty Id goes out as
                    // an empty string.
                    if ((this.CatalogMember.Id == null) || (this.CatalogMember.Id == ""))
                    {
                        obOTPPram.UserId = "";
                    }
                    else
                    {
                        obOTPPram.UserId = this.CatalogMember.Id;
                    }
                    obOTPPram.OTPCommMode = OTPCommMode.Email;
                    obOTPPram.VerificationCode = VerificationCode;
                    obOTPPram.EmailAddress = CatalogMember.EmailAddress;

                    GenObj _genObj = new GenObj();
                    _genObj = await _DataService.VerifyOTPV1(obOTPPram);
                    // On success IsVerified is set before the id conversion below, so a failed
                    // conversion is undone by the catch.
                    if (_genObj.ReturnStatus == ReturnStatus.Successful)
                    {
                        IsVerified = true;
                        IsOTPIncorrect = false;

                        VerifiedEmail _verifiedEmailIntoList = new VerifiedEmail();
                        _verifiedEmailIntoList.EmailAddress = CatalogMember.EmailAddress;
                        // _genObj.Id must convert to a 64-bit integer. If the conversion throws,
                        // the catch below marks the check as not verified.
                        _verifiedEmailIntoList.EmailToVerifyId = Convert.ToInt64(_genObj.Id);

                        
                        if (App.VerifiedEmailsList == null)
                        {
                            App.VerifiedEmailsList = new List<VerifiedEmail>();
                        }

                        // Skips adding when the list already holds an equal entry; how equality is
                        // decided depends on VerifiedEmail.
                        if (!App.VerifiedEmailsList.Contains(_verifiedEmailIntoList))
                        {
                            App.AddVerifiedEmailInListNew(_verifiedEmailIntoList);
                        }

                        // The member carries the result so the follow-up command can read
                        // IsEmailVerified when it builds the obEmail.
                        CatalogMember.IsEmailVerified = true;
                        CatalogMember.EmailToVerifyId = Convert.ToInt64(_genObj.Id);

                    }
                    else
                    {
                        // A non-successful status means the code was rejected and is shown as
                        // incorrect, unlike an exception, which sets ErrorMessage instead.
                        IsVerified = false;
                        IsOTPIncorrect = true;
                    }

                }
                catch (Exception)
                {
                    IsVerified = false;
                    ErrorMessage = "Could not verify the code. Please try again.";
                }
                finally
                {
                    // IsBusy must be cleared before the navigation command below runs, since that
                    // command returns at once while IsBusy is true.
                    IsBusy = false;
                    IsVerifying = false;
                    VerifyOTPCommand.ChangeCanExecute();


                    // Both modes run the same command, which passes the result back and pops this
                    // page.
                    if (IsVerified)
                    {
                        if (VerifyEmailFor == VerifyEmailFor.SignUp)
                        {
                            GoToPrevPageAfterEmailGetsVerifiedCommand.Execute(null);
                        }
                        else
                        {
                            GoToPrevPageAfterEmailGetsVerifiedCommand.Execute(null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs at least one phone on the member, since it reads Phones[0]; when that phone's
        /// country code equals the literal below it raises GoToVerifyMobilePage, otherwise it runs
        /// sign-up with the loading flag passed through.
        /// </summary>
        public async void GoToSignUpOrVerifyMobile(bool IsOnPageLoading)
        {
            if (CatalogMember.Phones[0].Country.Code == "+91")
            {
                GoToVerifyMobilePage();
            }
            else
            {
                SignUpCommand.Execute(IsOnPageLoading);
            }
        }



        /// <summary>
        /// Sets IsErrorEmail and ErrorEmailText and returns false on the first failing check: null
        /// or empty, then whitespace only such as "   ", then the format test in
        /// gnFunctions.IsValidEmail.
        /// </summary>
        public bool IsEmailValid()
        {
            if (string.IsNullOrEmpty(Email) || Email == "")
            {
                ErrorEmailText = "";
                IsErrorEmail = true;
                return false;
            }

            // Whitespace-only input passes the first test, so it is caught here with the same
            // blank message.
            if (!string.IsNullOrEmpty(Email) && Email.Trim() == "")
            {
                ErrorEmailText = "";
                IsErrorEmail = true;
                return false;
            }

            gnFunctions gnFunctions = new gnFunctions();
            if (!gnFunctions.IsValidEmail(Email))
            {
                ErrorEmailText = "Invalid email address.";
                IsErrorEmail = true;
                return false;
            }

            return true;
        }


        Command signUpCommand;
        public Command SignUpCommand
        {
            // Built as Command<bool> so the loading flag passed to Execute reaches the handler as
            // a bool.
            get { return signUpCommand ?? (signUpCommand = new Command<bool>(ExecuteSignUpCommand)); }
        }
        /// <summary>
        /// Runs the sign-up through SignUpFunctions; on success it resets navigation to the root
        /// page, and every other outcome leaves this page in place once finally clears the flags.
        /// </summary>
        private async void ExecuteSignUpCommand(bool IsOnPageLoading)
        {
            if (IsBusy) { return; }
            IsBusy = true;

            // IsSignUpOnLoading is raised only for a sign-up started with the loading flag;
            // finally always clears it.
            if (IsOnPageLoading) { IsSignUpOnLoading = true; }

            SignUpCommand.ChangeCanExecute();
            SignUpFunctions _signUpFunctions = new SignUpFunctions();


            try
            {

                // The return inside try still runs finally, so the busy and loading flags are
                // reset even after navigating away.
                if (await _signUpFunctions.ExecuteSignUp(CatalogMember) == true)
                {
                    App.GoToRootSolo(null);
                    return;
                }
                else
                {
                    if (_signUpFunctions.signUpError == SignUpError.None)
                    {
                        return;
                    }
                    else if (_signUpFunctions.signUpError == SignUpError.IsUserException)
                    {
                        return;
                    }

                    return;
                }

            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;

                IsSignUpOnLoading = false;

                SignUpCommand.ChangeCanExecute();
            }
        }


        Command goToEditProfileAsEmailGetsVerifiedCommand;
        public Command GoToEditProfileAsEmailGetsVerifiedCommand
        {
            get { return goToEditProfileAsEmailGetsVerifiedCommand ?? (goToEditProfileAsEmailGetsVerifiedCommand = new Command(ExecuteGoToEditProfileAsEmailGetsVerifiedCommand)); }
        }
        /// <summary>
        /// Hands the member's address and verified flag to PreviousPageViewModel, then raises PopMe
        /// so the page can close.
        /// </summary>
        private async void ExecuteGoToEditProfileAsEmailGetsVerifiedCommand()
        {
            if (IsBusy) { return; }
            IsBusy = true;

            GoToEditProfileAsEmailGetsVerifiedCommand.ChangeCanExecute();

            try
            {
                obEmail obEmailToSend = new obEmail();

                obEmailToSend.EmailAddress = CatalogMember.EmailAddress;
                obEmailToSend.IsVerified = CatalogMember.IsEmailVerified;

                PreviousPageViewModel.OnValueReceivedFromPushedPage(obEmailToSend);

            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;

                GoToEditProfileAsEmailGetsVerifiedCommand.ChangeCanExecute();

                // PopMe is raised in finally, so the page is asked to close even when handing the
                // value back threw, for example with no previous view model.
                PopMe?.Invoke();
            }
        }


        Command goToPrevPageAfterEmailGetsVerifiedCommand;
        public Command GoToPrevPageAfterEmailGetsVerifiedCommand
        {
            get { return goToPrevPageAfterEmailGetsVerifiedCommand ?? (goToPrevPageAfterEmailGetsVerifiedCommand = new Command(ExecuteGoToPrevPageAfterEmailGetsVerifiedCommand)); }
        }
        /// <summary>
        /// Same steps as the command above; the verify command runs this one after a successful
        /// check.
        /// </summary>
        private async void ExecuteGoToPrevPageAfterEmailGetsVerifiedCommand()
        {
            if (IsBusy) { return; }
            IsBusy = true;

            GoToPrevPageAfterEmailGetsVerifiedCommand.ChangeCanExecute();

            try
            {
                obEmail obEmailToSend = new obEmail();

                obEmailToSend.EmailAddress = CatalogMember.EmailAddress;
                obEmailToSend.IsVerified = CatalogMember.IsEmailVerified;
                // Delivered before PopMe is raised, so the previous page has the new state by the
                // time it shows again.
                PreviousPageViewModel.OnValueReceivedFromPushedPage(obEmailToSend);

            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;

                GoToPrevPageAfterEmailGetsVerifiedCommand.ChangeCanExecute();

                PopMe?.Invoke();
            }
        }

        #endregion Page Commands
    }
}
