/*
 * Runs a phone-verification screen. It sends a one-time code by SMS to the member's first phone,
 * checks the code the user types, and hands the verified phone back to the page that opened the
 * screen. The constructor looks in App.PhonesWhereOTPIsSent, a list shared across pages that the
 * send command fills after each successful send, so coming back to the screen does not send a
 * second SMS to the same number. A correct code adds the number to App.VerifiedPhonesList and then
 * runs the go-back command, which passes the phone to PreviousPageViewModel and raises PopMe. All
 * commands share the inherited IsBusy flag, so only one runs at a time and a tap made while one is
 * running is ignored.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroVan.Models;
using BraroVan.ViewModels.Base;
using BraroVan.Services;
using System.Collections.Generic;
using Xamarin.Essentials;
using Plugin.DeviceInfo;

namespace BraroVan.ViewModels.Splash
{
    public class VerifyMobileViewModel : BaseViewModel
    {
        /// <summary>
        /// The member whose Phones[0] is the number being verified. The constructors and the send
        /// and verify commands index Phones[0] directly, so the member must have at least one phone
        /// before this view model is built.
        /// </summary>
        private Member catalogMember;
        /// <summary>
        /// Display text built in the constructor as country code, a dash, then the number without
        /// country code.
        /// </summary>
        private string oTPSentToPhoneNo;
        private List<Country> listCountry;
        private Country selectedCountry;
        private string phoneNo;
        private string errorPhoneNo;
        private string errorMessage;
        private bool isPhoneNoInEditMode;
        private bool isResending;
        private bool isSendingOTPUnsuccesful;
        private bool isOTPIncorrect;
        private bool isResentStatusVisible;
        private bool isOnLoadingProcessingOn;
        private bool isResent;
        private bool isVerifying;
        private bool isVerified;
        private string verificationCode;
        /// <summary>
        /// Set only by the constructor marked Obsolete; the current constructor leaves it at its
        /// default.
        /// </summary>
        private VerifyMobileFor verifyMobileFor;


        /// <summary>
        /// Receives the verified phone through OnValueReceivedFromPushedPage when a go-back command
        /// runs. If it is null, no page is told about the phone, but PopMe is still raised.
        /// </summary>
        public BaseViewModel PreviousPageViewModel;
        private DataService _DataService;

        /// <summary>
        /// Used as the title of the alert shown when sign-up throws.
        /// </summary>
        public string Name => "Sign Up";

        public Member CatalogMember
        {
            get => catalogMember;
            set
            {
                catalogMember = value;
                OnPropertyChanged(nameof(CatalogMember));
            }
        }
        public string OTPSentToPhoneNo
        {
            get => oTPSentToPhoneNo;
            set
            {
                oTPSentToPhoneNo = value;
                OnPropertyChanged(nameof(OTPSentToPhoneNo));
            }
        }
        public List<Country> ListCountry
        {
            get => listCountry;
            set
            {
                listCountry = value;
                OnPropertyChanged(nameof(ListCountry));
            }
        }
        public Country SelectedCountry
        {
            get => selectedCountry;
            set
            {
                selectedCountry = value;
                OnPropertyChanged(nameof(SelectedCountry));
            }
        }
        public string PhoneNo
        {
            get => phoneNo;
            set
            {
                phoneNo = value;
                OnPropertyChanged(nameof(PhoneNo));
            }
        }

        public string ErrorPhoneNo
        {
            get => errorPhoneNo;
            set
            {
                errorPhoneNo = value;
                OnPropertyChanged(nameof(ErrorPhoneNo));
            }
        }
        public string ErrorMessage
        {
            get => errorMessage;
            set
            {
                errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }
        public bool IsPhoneNoInEditMode
        {
            get => isPhoneNoInEditMode;
            set
            {
                isPhoneNoInEditMode = value;
                OnPropertyChanged(nameof(IsPhoneNoInEditMode));
            }
        }
        public bool IsResending
        {
            get => isResending;
            set
            {
                isResending = value;
                OnPropertyChanged(nameof(IsResending));
            }
        }
        public bool IsSendingOTPUnsuccesful
        {
            get => isSendingOTPUnsuccesful;
            set
            {
                isSendingOTPUnsuccesful = value;
                OnPropertyChanged(nameof(IsSendingOTPUnsuccesful));
            }
        }
        public bool IsOTPIncorrect
        {
            get => isOTPIncorrect;
            set
            {
                isOTPIncorrect = value;
                OnPropertyChanged(nameof(IsOTPIncorrect));
            }
        }

        public bool IsResentStatusVisible
        {
            get => isResentStatusVisible;
            set
            {
                isResentStatusVisible = value;
                OnPropertyChanged(nameof(IsResentStatusVisible));
            }
        } 
        public bool IsOnLoadingProcessingOn
        {
            get => isOnLoadingProcessingOn;
            set
            {
                isOnLoadingProcessingOn = value;
                OnPropertyChanged(nameof(IsOnLoadingProcessingOn));
            }
        }
        public bool IsResent
        {
            get => isResent;
            set
            {
                isResent = value;
                OnPropertyChanged(nameof(IsResent));
            }
        }
        public bool IsVerifying
        {
            get => isVerifying;
            set
            {
                isVerifying = value;
                OnPropertyChanged(nameof(IsVerifying));
            }
        }
        public bool IsVerified
        {
            get => isVerified;
            set
            {
                isVerified = value;
                OnPropertyChanged(nameof(IsVerified));
            }
        }
        public string VerificationCode
        {
            get => verificationCode;
            set
            {
                verificationCode = value;
                OnPropertyChanged(nameof(VerificationCode));
            }
        }

        public VerifyMobileFor VerifyMobileFor
        {
            get => verifyMobileFor;
            set
            {
                verifyMobileFor = value;
                OnPropertyChanged(nameof(VerifyMobileFor));
            }
        }


        /// <summary>
        /// Raised from the finally block of both go-back commands, so the page is asked to close
        /// even when passing the phone back throws. With no subscriber, nothing happens.
        /// </summary>
        public event Action PopMe;


        /// <summary>
        /// Older constructor. It works like the one below, except that it records VerifyMobileFor
        /// and always schedules the first send with a 50 ms timer.
        /// </summary>
        [Obsolete("Deprecated 26122019")]
        public VerifyMobileViewModel(Member _member, VerifyMobileFor _verifyMobileFor, BaseViewModel _prevPageViewModel = null) : base()
        {
            Title = "Verify your phone";
            this.VerifyMobileFor = _verifyMobileFor;
            CatalogMember = _member;

            PreviousPageViewModel = _prevPageViewModel;
            
            _DataService = new DataService();
            // For example, country code "44" and PhoneNoWoC "7000000000" give "44-7000000000".
            OTPSentToPhoneNo = CatalogMember.Phones[0].Country.Code + "-" + CatalogMember.Phones[0].PhoneNoWoC;

            //if sms not yet sent on the coming to page, then sent automatically after 50 ms
            if (App.PhonesWhereOTPIsSent == null)
            {
                // The callback returns false, so the timer fires only once. It runs the send
                // command with "onload", which also turns on the loading indicator.
                Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
                {
                    SendOTPCommand.Execute("onload");
                    return false;
                });
            }
            else
            {
                // Contains below uses OTPPhone's own equality to decide whether this country code
                // and number were already sent a code.
                OTPPhone _clsOTPPhoneInput = new OTPPhone();
                _clsOTPPhoneInput.CountryCode = CatalogMember.Phones[0].Country.Code;
                _clsOTPPhoneInput.PhoneNoWoC = CatalogMember.Phones[0].PhoneNoWoC;

                if (!App.PhonesWhereOTPIsSent.Contains(_clsOTPPhoneInput))
                {
                    Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
                    {
                        SendOTPCommand.Execute("onload");
                        return false;
                    });
                }
                else
                {
                    // A code was already sent to this number earlier in the app's run, so no SMS
                    // goes out. The screen is put in the same state as after a successful send.
                    IsResent = true;
                    IsSendingOTPUnsuccesful = false;
                }
            }
        }
        /// <summary>
        /// Current constructor. It sends a code at once unless the shared list shows this number
        /// already got one.
        /// </summary>
        public VerifyMobileViewModel(Member _member, BaseViewModel _prevPageViewModel = null) : base()
        {
            Title = "Verify your phone";
            CatalogMember = _member;

            PreviousPageViewModel = _prevPageViewModel;

            _DataService = new DataService();
            OTPSentToPhoneNo = CatalogMember.Phones[0].Country.Code + "-" + CatalogMember.Phones[0].PhoneNoWoC;

            //if sms not yet sent on the coming to page, then sent automatically after minimum time gap
            if (App.PhonesWhereOTPIsSent == null)
            {
                // The send is queued on the main thread instead of running inside the constructor,
                // so it starts after construction has returned.
                Device.BeginInvokeOnMainThread(async () => {
                    await SendOTP();
                }); 
            }
            else
            {
                OTPPhone _clsOTPPhoneInput = new OTPPhone();
                _clsOTPPhoneInput.CountryCode = CatalogMember.Phones[0].Country.Code;
                _clsOTPPhoneInput.PhoneNoWoC = CatalogMember.Phones[0].PhoneNoWoC;

                if (!App.PhonesWhereOTPIsSent.Contains(_clsOTPPhoneInput))
                {
                    Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
                    {
                        SendOTPCommand.Execute("onload");
                        return false;
                    });
                }
                else
                {
                    IsResent = true;
                    IsSendingOTPUnsuccesful = false;
                }
            }
        }

        /// <summary>
        /// Only fires the send command with "onload" and returns true right away. The command
        /// handler is async void, so the result does not mean the SMS was sent.
        /// </summary>
        private async Task<bool> SendOTP()
        {
            SendOTPCommand.Execute("onload");
            return true;
        }
        /// <summary>
        /// Returns to the root page using ReturnPageObj from the base view model.
        /// </summary>
        public void GoToHomePage()
        {
            App.GoToRootSolo(ReturnPageObj); 
        }

        public async Task<string> GetMessengerIdFromLocalDB()
        {
            String _MessengerId = await App.MyLocalDatabase.ReadMessengerIdAsString();
            // An empty string is turned into null, so callers only need to check for null.
            if (_MessengerId == null || _MessengerId == "")
            {
                return null;
            }
            else
            {
                return _MessengerId;
            }
        }

        /// <summary>
        /// Passes through whatever flag the local database reports for the insert.
        /// </summary>
        public async Task<bool> InsertMessengerInfoInLocalDB(obMessenger obMessengerInput)
        {
            bool flg = await App.MyLocalDatabase.AddMessengerInfo(obMessengerInput);
            return flg;
        }
        /// <summary>
        /// Builds a token request that carries only the email. The result is either a token with
        /// both Id and AccessToken set, or null if the service left either of them null.
        /// </summary>
        private async Task<Token> GenerateAccessTokenFromEmail(string email)
        {
            Token _token = new Token();
            _token.EmailAddress = email;

            _token = await _DataService.GenerateAccessTokenAsync(_token);

            if (_token.Id == null || _token.AccessToken == null)
            {
                return null;
            }
            else
            {
                return _token;
            }
        }

        Command sendOTPCommand;
        /// <summary>
        /// Created on first use. As a Command&lt;object&gt;, its execute parameter reaches the
        /// handler as inp.
        /// </summary>
        public Command SendOTPCommand =>
            sendOTPCommand ?? (sendOTPCommand = new Command<object>(ExecuteSendOTPCommand));
        /// <summary>
        /// Sends the code and updates the status flags. The parameter only changes the UI feedback:
        /// "onload" shows the loading indicator while the send runs, "resend" shows the resend
        /// status once it ends, and any other value does neither. A failed status and a thrown
        /// exception both leave IsResent false and IsSendingOTPUnsuccesful true.
        /// </summary>
        async void ExecuteSendOTPCommand(object inp)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            //isReSending is for disabling resend button
            IsResending = true;
            IsResentStatusVisible = false;


            //isOnLoadingProcessingOn is for ActivityIndicator
            if (Convert.ToString(inp) == "onload")
            {
                IsOnLoadingProcessingOn = true;
            }

            // Makes bound controls ask CanExecute again now that IsBusy is true. The same call in
            // finally re-enables them.
            SendOTPCommand.ChangeCanExecute();
            try
            {
                obOTP _obOTP = new obOTP();
                // A member without an Id is still signing up, so the request carries an empty
                // UserId.
                if (CatalogMember.Id == null || CatalogMember.Id == "")
                {
                    _obOTP.UserId = "";//signup
                }
                else
                {
                    _obOTP.UserId = CatalogMember.Id;
                }

                _obOTP.OTPCommMode = OTPCommMode.SMS;
                // SiteId is sent only with the send request, not with the verify request.
                _obOTP.SiteId = App.SiteId;

                if (CatalogMember.Phones[0] != null)
                {
                    _obOTP.PhoneOb = CatalogMember.Phones[0];
                } 

                GenObj _genObj = new GenObj();

                _genObj = await _DataService.SendOTPNew(_obOTP);

                if (_genObj.ReturnStatus == ReturnStatus.SUCCESS)
                {
                    IsResent = true;
                    IsSendingOTPUnsuccesful = false;

                    //remembers the phone so that moving between pages does not send the sms again
                    if (App.PhonesWhereOTPIsSent == null)
                    {
                        App.PhonesWhereOTPIsSent = new List<OTPPhone>();
                    }
                    OTPPhone _clsOTPPhoneInput = new OTPPhone();
                    _clsOTPPhoneInput.CountryCode = CatalogMember.Phones[0].Country.Code;
                    _clsOTPPhoneInput.PhoneNoWoC = CatalogMember.Phones[0].PhoneNoWoC;

                    // The Contains check keeps the list free of duplicates when the same number is
                    // resent several times.
                    if (!App.PhonesWhereOTPIsSent.Contains(_clsOTPPhoneInput))
                    {
                        App.PhonesWhereOTPIsSent.Add(_clsOTPPhoneInput);
                    }
                }
                else
                {
                    IsResent = false;
                    IsSendingOTPUnsuccesful = true;
                }
            }
            catch (Exception ex)
            {

                IsResent = false;
                IsSendingOTPUnsuccesful = true;
            }
            finally
            {
                IsBusy = false;

                //isReSending is for disabling resend button
                IsResending = false;
                // The resend status is shown only after the send has finished, whether it worked
                // or not; the start of the handler hides it again.
                if (Convert.ToString(inp) == "resend")
                {
                    IsResentStatusVisible = true;
                }

                if (Convert.ToString(inp) == "onload")
                {
                    IsOnLoadingProcessingOn = false;
                }

                SendOTPCommand.ChangeCanExecute();
            }
        }

        async void ExecuteSendOTPCommandTillNovEnd2019(object inp)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            //isReSending is for disabling resend button
            IsResending = true;
            IsResentStatusVisible = false;


            //isOnLoadingProcessingOn is for ActivityIndicator
            if (Convert.ToString(inp) == "onload")
            {
                IsOnLoadingProcessingOn = true;
            }

            SendOTPCommand.ChangeCanExecute();
            try
            {
            }
            finally
            {
                IsBusy = false;

                //isReSending is for disabling resend button
                IsResending = false;
                if (Convert.ToString(inp) == "resend")
                {
                    IsResentStatusVisible = true;
                }


                if (Convert.ToString(inp) == "onload")
                {
                    IsOnLoadingProcessingOn = false;
                }


                SendOTPCommand.ChangeCanExecute();
            }
        }

        Command verifyOTPCommand;
        /// <summary>
        /// Created on first use. It takes no parameter and reads the typed code from
        /// VerificationCode.
        /// </summary>
        public Command VerifyOTPCommand =>
            verifyOTPCommand ?? (verifyOTPCommand = new Command(ExecuteVerifyOTPCommand));
        /// <summary>
        /// Verifies the typed code against the member's first phone. On success it marks the phone
        /// verified, records it in the shared verified list and goes back. A failed status or an
        /// exception only sets IsOTPIncorrect, so the user stays on the screen.
        /// </summary>
        async void ExecuteVerifyOTPCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            IsVerifying = true;
            // Clears the wrong-code message from an earlier try while the new check runs.
            IsOTPIncorrect = false;

            VerifyOTPCommand.ChangeCanExecute();
            try
            {
                obOTP _obOTP = new obOTP();
                if (CatalogMember.Id == null || CatalogMember.Id == "")
                {
                    _obOTP.UserId = "";//signup
                }
                else
                {
                    _obOTP.UserId = CatalogMember.Id;
                }

                _obOTP.OTPCommMode = OTPCommMode.SMS;
                // Sent exactly as typed. No check for empty or malformed input is made here.
                _obOTP.VerificationCode = VerificationCode;
                if (CatalogMember.Phones[0] != null)
                {
                    _obOTP.PhoneOb = CatalogMember.Phones[0];
                } 

                GenObj _genObj = new GenObj();
                _genObj = await _DataService.VerifyOTPV1(_obOTP);

                if (_genObj.ReturnStatus == ReturnStatus.SUCCESS)
                {
                    IsVerified = true;
                    IsOTPIncorrect = false;

                    if (CatalogMember.Phones != null && CatalogMember.Phones.Count > 0)
                    {
                        // Sets the flag on the member's own phone object. This is the same object
                        // the go-back command later hands to the previous page, so the flag
                        // reaches that page too.
                        CatalogMember.Phones[0].IsVerified = true;
                    }

                    OTPPhone _clsOTPPhoneInput = new OTPPhone();
                    _clsOTPPhoneInput.CountryCode = CatalogMember.Phones[0].Country.Code;
                    _clsOTPPhoneInput.PhoneNoWoC = CatalogMember.Phones[0].PhoneNoWoC;


                    // Created on first success, like PhonesWhereOTPIsSent. The Contains check
                    // below keeps each number in it only once.
                    if (App.VerifiedPhonesList == null)
                    {
                        App.VerifiedPhonesList = new List<OTPPhone>();
                    }

                    if (!App.VerifiedPhonesList.Contains(_clsOTPPhoneInput))
                    {
                        App.VerifiedPhonesList.Add(_clsOTPPhoneInput);
                    }
                }
                else
                {
                    IsVerified = false;
                    IsOTPIncorrect = true;
                }
            }
            catch (Exception ex)
            {
                IsVerified = false;
                IsOTPIncorrect = true;
            }
            finally
            {
                // IsBusy must be false before the go-back command runs below, because that command
                // returns at once while IsBusy is true and would never navigate.
                IsBusy = false;

                IsVerifying = false;


                VerifyOTPCommand.ChangeCanExecute();

                // Navigation happens only after a successful check, from inside finally, so the
                // busy flags are already reset.
                if (IsVerified == true)
                {
                    GoToPrevPagAsPhoneGetsVerifiedCommand.Execute(null);

                }
            }
        }


        Command signUpCommand;
        /// <summary>
        /// Created on first use. It takes a Member parameter, but the handler signs up
        /// CatalogMember.
        /// </summary>
        public Command SignUpCommand =>
            signUpCommand ?? (signUpCommand = new Command<Member>(ExecuteSignUpCommand));
        /// <summary>
        /// Signs up CatalogMember through SignUpFunctions and, on success, returns to the root
        /// page. A false result leaves the user on this screen with no message. An exception shows
        /// its message in an alert.
        /// </summary>
        async void ExecuteSignUpCommand(Member _member)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            SignUpCommand.ChangeCanExecute();

            SignUpFunctions _signUpFunctions = new SignUpFunctions();
            try
            {
                bool flg = await _signUpFunctions.ExecuteSignUp(CatalogMember);
                if (!flg)
                {
                    // Returning here still runs the finally block, so IsBusy is cleared and the
                    // command is enabled again.
                    return;
                }


                App.GoToRootSolo(ReturnPageObj);
            }
            catch (Exception ex)
            {
                // The alert is titled with Name, so the user sees "Sign Up" above the exception
                // message.
                await Application.Current.MainPage.DisplayAlert(Name, ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
                SignUpCommand.ChangeCanExecute();

            }
        }


        Command goToEditProfileAsPhoneGetsVerifiedCommand;
        /// <summary>
        /// Created on first use. Its handler does the same steps as the go-back command below.
        /// </summary>
        public Command GoToEditProfileAsPhoneGetsVerifiedCommand =>
            goToEditProfileAsPhoneGetsVerifiedCommand ?? (goToEditProfileAsPhoneGetsVerifiedCommand = new Command(ExecuteGoToEditProfileAsPhoneGetsVerifiedCommand));
        /// <summary>
        /// Hands the member's first phone to the previous page, then raises PopMe. Any exception
        /// while handing it over is swallowed, and the page is still popped.
        /// </summary>
        async void ExecuteGoToEditProfileAsPhoneGetsVerifiedCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            GoToEditProfileAsPhoneGetsVerifiedCommand.ChangeCanExecute();
            try
            {
                PhoneOb _lastVerifiedTelephone = new PhoneOb();
                // The new PhoneOb is replaced at once, so the previous page gets the member's own
                // Phones[0] object.
                _lastVerifiedTelephone = CatalogMember.Phones[0];

                if (PreviousPageViewModel != null)
                {
                    // The previous page decides what to do with the phone; this view model does
                    // nothing more with it.
                    PreviousPageViewModel.OnValueReceivedFromPushedPage(_lastVerifiedTelephone);
                } 
            }
            catch (Exception ex)
            {

            }
            finally
            {
                IsBusy = false;
                GoToEditProfileAsPhoneGetsVerifiedCommand.ChangeCanExecute();
                if (PopMe != null)
                {
                    PopMe();
                } 
            }
        }
        Command goToPrevPageAsPhoneGetsVerifiedCommand;
        /// <summary>
        /// Created on first use. The verify command runs it after a correct code.
        /// </summary>
        public Command GoToPrevPagAsPhoneGetsVerifiedCommand =>
            goToPrevPageAsPhoneGetsVerifiedCommand ?? (goToPrevPageAsPhoneGetsVerifiedCommand = new Command(ExecuteGoToPrevPageAsPhoneGetsVerifiedCommand));
        /// <summary>
        /// Same steps as the edit-profile command: pass the phone back, then close the page. It
        /// also checks IsBusy, so it only proceeds if the caller has cleared the flag first, as the
        /// verify handler does.
        /// </summary>
        async void ExecuteGoToPrevPageAsPhoneGetsVerifiedCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            GoToPrevPagAsPhoneGetsVerifiedCommand.ChangeCanExecute();
            try
            {
                PhoneOb _lastVerifiedTelephone = new PhoneOb();
                // The previous page receives the same phone object whose IsVerified was set during
                // verification.
                _lastVerifiedTelephone = CatalogMember.Phones[0];

                if (PreviousPageViewModel != null)
                {
                    PreviousPageViewModel.OnValueReceivedFromPushedPage(_lastVerifiedTelephone);
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Clearing IsBusy before PopMe means another command run from the page being
                // returned to is not blocked by this one.
                IsBusy = false;
                GoToPrevPagAsPhoneGetsVerifiedCommand.ChangeCanExecute();
                if (PopMe != null)
                {
                    // PopMe is invoked directly, so a subscriber that throws stops here, after
                    // IsBusy has already been cleared.
                    PopMe();
                } 
            }
        }
    }
}
