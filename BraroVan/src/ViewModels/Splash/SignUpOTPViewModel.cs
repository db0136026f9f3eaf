/*
 * Confirms a new member's phone number with an SMS one-time code and then registers that member.
 * The constructor takes the pending member, loads a country list from an embedded XML resource and
 * preselects the entry whose code matches the member's country code. SendOTPCommand and
 * VerifyOTPCommand send the member's country code joined to the phone number through DataService.
 * A successful verification runs SignUpCommand with the same member, which registers the member,
 * fills App.member, fetches an access token, writes login and token rows to the local database,
 * runs messenger processing and navigates home. All three commands check and set the shared IsBusy
 * flag, so a command started while another is running returns without doing anything.
 */
using BraroVan.BLL;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using static BraroVan.Models.BaseModel;



namespace BraroVan.ViewModels.Splash
{
    public class SignUpOTPViewModel : BaseViewModel
    {

        /// <summary>
        /// Holds the member passed to the constructor; its CountryCode and PhoneNo feed both OTP
        /// requests, and it is the argument SignUpCommand receives after verification.
        /// </summary>
        private Member catalogMember;

        public string Name
        {
            get { return "Sign Up"; }
        }

        public Member CatalogMember
        {
            get { return catalogMember; }
            set
            {
                catalogMember = value;
                OnPropertyChanged("CatalogMember");
            }
        }


        private string oTPSentToPhoneNo;
        /// <summary>
        /// Display text built by the constructor as country code, hyphen, phone number, so code
        /// "44" and phone "700" show "44-700"; the OTP requests join the same parts with no hyphen.
        /// </summary>
        public string OTPSentToPhoneNo
        {
            get { return oTPSentToPhoneNo; }
            set
            {
                oTPSentToPhoneNo = value;
                OnPropertyChanged("OTPSentToPhoneNo");
            }
        }

        private List<Country> listCountry;
        public List<Country> ListCountry
        {
            get { return listCountry; }
            set
            {
                listCountry = value;
                OnPropertyChanged("ListCountry");
            }
        }


        private Country selectedCountry;
        /// <summary>
        /// Stays null when no loaded country has a Code equal to the member's CountryCode.
        /// </summary>
        public Country SelectedCountry
        {

            get { return selectedCountry; }
            set
            {
                selectedCountry = value;
                OnPropertyChanged("SelectedCountry");
            }
        }


        private string phoneNo;
        /// <summary>
        /// Starts as a copy of the member's phone number and is what IsPhoneNoValid checks; the OTP
        /// commands read CatalogMember.PhoneNo rather than this property.
        /// </summary>
        public string PhoneNo
        {
            get { return phoneNo; }
            set
            {
                phoneNo = value;
                OnPropertyChanged("PhoneNo");
            }
        }


        private string errorPhoneNo;
        /// <summary>
        /// Set by IsPhoneNoValid to the empty string for a null or empty number and to null for a
        /// whitespace-only number.
        /// </summary>
        public string ErrorPhoneNo
        {
            get { return errorPhoneNo; }
            set
            {
                errorPhoneNo = value;
                OnPropertyChanged("ErrorPhoneNo");
            }
        }


        private string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }


        private bool isPhoneNoInEditMode;
        public bool IsPhoneNoInEditMode
        {
            get { return isPhoneNoInEditMode; }
            set
            {
                isPhoneNoInEditMode = value;
                OnPropertyChanged("IsPhoneNoInEditMode");
            }
        }


        private bool isResending;
        /// <summary>
        /// True only while a send request is in flight.
        /// </summary>
        public bool IsResending
        {
            get { return isResending; }
            set
            {
                isResending = value;
                OnPropertyChanged("IsResending");
            }
        }


        private bool isResentStatusVisible;
        /// <summary>
        /// Hidden when a send starts and shown once it finishes, so the IsResent outcome is
        /// displayed only after the request has completed.
        /// </summary>
        public bool IsResentStatusVisible
        {
            get { return isResentStatusVisible; }
            set
            {
                isResentStatusVisible = value;
                OnPropertyChanged("IsResentStatusVisible");
            }
        }


        private bool isResent;
        public bool IsResent
        {
            get { return isResent; }
            set
            {
                isResent = value;
                OnPropertyChanged("IsResent");
            }
        }


        private bool isVerifying;
        /// <summary>
        /// True only while a verify request is in flight.
        /// </summary>
        public bool IsVerifying
        {
            get { return isVerifying; }
            set
            {
                isVerifying = value;
                OnPropertyChanged("IsVerifying");
            }
        }


        private bool isVerified;
        public bool IsVerified
        {
            get { return isVerified; }
            set
            {
                isVerified = value;
                OnPropertyChanged("IsVerified");
            }
        }


        private string verificationCode;
        public string VerificationCode
        {
            get { return verificationCode; }
            set
            {
                verificationCode = value;
                OnPropertyChanged("VerificationCode");
            }
        }


        /// <summary>
        /// Created in the constructor; every remote call in this view model goes through this
        /// instance.
        /// </summary>
        private DataService _DataService;
        /// <summary>
        /// The member must be assigned before InitializeCountryList and the country lookup, because
        /// the lookup and the phone fields read CatalogMember.
        /// </summary>
        public SignUpOTPViewModel(Member _member)
            : base()
        {
            this.Title = "OTP Verification";

            this.CatalogMember = _member;


            _DataService = new DataService();
            InitializeCountryList();
            SelectedCountry = ListCountry.FirstOrDefault(vm => vm.Code == CatalogMember.CountryCode);

            OTPSentToPhoneNo = CatalogMember.CountryCode + "-" + CatalogMember.PhoneNo;
            PhoneNo = CatalogMember.PhoneNo;

        }

        /// <summary>
        /// Turns each string-array element of the resource into one Country by position: the first
        /// item child is Code, the second Name, the third ISO. Items after the third are ignored,
        /// and an element with fewer items leaves the remaining fields null.
        /// </summary>
        private void InitializeCountryList()
        {
            // The resource is looked up in the assembly that contains SignUpViewModel, so the XML
            // must be embedded there under exactly this name.
            var assembly = typeof(SignUpViewModel).GetTypeInfo().Assembly;
            var document = new XDocument();
            using (Stream stream = assembly.GetManifestResourceStream("BraroVan.Resources.CountryCodes.ctrycallingcodes.xml"))
            {
                document = XDocument.Load(stream);
            }

            this.ListCountry = new List<Country>();
            foreach (var element in document.Descendants("string-array"))
            {
                Country country = new Country();
                int i = 0;

                // i counts item children from 1, so field assignment depends only on element
                // order, not on any attribute.
                foreach (var el in element.Elements("item"))
                {
                    i++;
                    string itemVal = el.Value;
                    if (i == 1)
                    {
                        country.Code = itemVal;
                    }
                    else if (i == 2)
                    {
                        country.Name = itemVal;
                    }
                    else if (i == 3)
                    {
                        country.ISO = itemVal;
                    }
                }
                this.ListCountry.Add(country);
            }
        }

        public void GoToHomePage()
        {
            // Navigation to the root page is delegated to App with a null argument.
            App.GoToRootSolo(null);
        }

        private Command signUpCommand;
        public Command SignUpCommand
        {
            get
            {
                // Created on first access and then cached; the command's parameter is the Member
                // to register.
                return signUpCommand ??
                    (signUpCommand = new Command<Member>(async (_member) => ExecuteSignUpCommand(_member)));
            }
        }

        /// <summary>
        /// Registration counts as successful only when the returned Id is non-null and converts to
        /// a number above zero. A null Id selects the error branch; a non-null Id of zero or less
        /// falls through with no message and no navigation. Any exception, including one from
        /// converting a non-numeric Id, ends in the generic failure message.
        /// </summary>
        async void ExecuteSignUpCommand(Member _member)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            this.SignUpCommand.ChangeCanExecute();
            try
            {
                var retmember = await _DataService.AddMe(_member);
                if (retmember.Id != null)
                {
                    if (Convert.ToInt64(retmember.Id) > 0)
                    {
                        App.member.Id = retmember.Id;
                        App.member.FirstName = _member.FirstName;
                        App.member.LastName = _member.LastName;
                        // Uses the screen name when one is given; otherwise joins first and last
                        // name, so "First" and "Last" give "First Last".
                        if (_member.ScreenName != null && _member.ScreenName != "") { App.member.ScreenName = _member.ScreenName; } else { App.member.ScreenName = _member.FirstName + " " + _member.LastName; };
                        App.member.EmailAddress = _member.EmailAddress;
                        App.member.UserType = "1";

                        // When no token comes back the method stops here, clears the busy state
                        // itself and shows no error, while App.member already holds the new
                        // values.
                        var newToken = await GenerateAccessTokenFromEmail(_member.EmailAddress);
                        if (newToken == null)
                        {
                            IsBusy = false;
                            this.signUpCommand.ChangeCanExecute();
                            return;
                        }

                        //If user already exists in Login table, update Login data
                        Login GetLoginFromLocalDB = await App.MyLocalDatabase.GetLoginOfSpecificUser(Convert.ToInt64(App.member.Id));
                        // An existing login row for this user is reused: its login time is set to
                        // now and its logout time is cleared.
                        if (GetLoginFromLocalDB != null)
                        {
                            GetLoginFromLocalDB.LoginOn = DateTime.UtcNow;
                            GetLoginFromLocalDB.LogoutOn = null;
                            await App.MyLocalDatabase.UpdateLogin(GetLoginFromLocalDB);
                        }
                        else
                        {
                            Login newLogin = new Login()
                            {
                                UserId = Convert.ToInt64(retmember.Id),
                                LoginOn = DateTime.UtcNow,
                                LogoutOn = null
                            };

                            await App.MyLocalDatabase.AddLogin(newLogin);
                        }

                        AccessToken GetAccessTokenFromLocalDB = await App.MyLocalDatabase.GetAccessTokenOfSpecificUser(Convert.ToInt64(App.member.Id));
                        // When a token row already exists, the new object keeps that row's Id and
                        // UserId so the update replaces the stored token in the same row rather
                        // than adding one.
                        if (GetAccessTokenFromLocalDB != null)
                        {
                            AccessToken accessToken = new AccessToken()
                            {
                                UserId = GetAccessTokenFromLocalDB.UserId,
                                Id = GetAccessTokenFromLocalDB.Id,
                                Access_Token = newToken.AccessToken,
                                AccessTokenId = Convert.ToInt64(newToken.Id)
                            };
                            await App.MyLocalDatabase.UpdateAccessToken(accessToken);
                        }
                        else
                        {
                            AccessToken newAccessToken = new AccessToken()
                            {
                                UserId = Convert.ToInt64(App.member.Id),
                                Access_Token = newToken.AccessToken,
                                AccessTokenId = Convert.ToInt64(newToken.Id)
                            };
                            await App.MyLocalDatabase.AddAccessToken(newAccessToken);
                        }

                        //Update Messenger Info
                        clsMessengerInfo objMessengerInfoFunc = new clsMessengerInfo();
                        // Runs before navigation, so a failure here is caught below and the user
                        // stays on this page.
                        await objMessengerInfoFunc.DoRequiredProcessingAfterSignUp();

                        GoToHomePage();
                    }
                }
                else
                {
                    // Only these two error values set a message; any other value leaves
                    // ErrorMessage unchanged.
                    switch (retmember.SignUpError)
                    {
                        case SignUpError.EmailExists:
                            ErrorMessage = "This email is not available.";
                            break;
                        case SignUpError.ScreenNameExists:
                            ErrorMessage = "This screen name is not available.";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers every step above, including the local database writes and the token
                // request.
                ErrorMessage = "Sign up failed. Please try again.";
            }

            // Reached on every path except the early return after a missing token, which clears
            // the busy state on its own.
            IsBusy = false;
            this.signUpCommand.ChangeCanExecute();
        }


        /// <summary>
        /// Returns false for a null or empty number, setting the error text to "", and for
        /// whitespace only, setting it to null. For example "   " gives false while " 5 " gives
        /// true, because only an all-blank trim is rejected.
        /// </summary>
        public bool IsPhoneNoValid()
        {
            if (string.IsNullOrEmpty(PhoneNo) || PhoneNo == "")
            {
                ErrorPhoneNo = "";
                return false;
            }

            //Local validation
            if (!string.IsNullOrEmpty(PhoneNo) && PhoneNo.Trim() == "")
            {
                //No Empty Space is Allowed
                this.ErrorPhoneNo = null;
                return false;
            }

            return true;
        }

        public async Task<string> GetMessengerIdFromLocalDB()
        {
            string GetMsgrIdFromLocalDB = await App.MyLocalDatabase.ReadMessengerIdAsString();
            // Null and empty results from the database are both returned as null.
            if (GetMsgrIdFromLocalDB == null || GetMsgrIdFromLocalDB == "")
            {
                return null;
            }

            return GetMsgrIdFromLocalDB;
        }


        /// <summary>
        /// Sends App.member.Id with CompName taken from the local variable as initialised;
        /// GetMessengerIdFromLocalDB is not called here.
        /// </summary>
        public async Task<obMessenger> GenerateMessengerInfo()
        {
            string GetMsgrIdFromLocalDB = "";
            obMessenger messengerInfo = new obMessenger();
            messengerInfo.UserId = App.member.Id;
            messengerInfo.CompName = GetMsgrIdFromLocalDB;


            return await _DataService.GenerateMessengerInfoAsync(messengerInfo);
        }

        public async Task<bool> InsertMessengerInfoInLocalDB(obMessenger obMessengerInput)
        {
            // Returns the database call's own success flag unchanged.
            return await App.MyLocalDatabase.AddMessengerInfo(obMessengerInput);
        }




        private async Task<Token> GenerateAccessTokenFromEmail(string email)
        {

            Token newToken = new Token()
            {
                EmailAddress = email
            };


            newToken = await _DataService.GenerateAccessTokenAsync(newToken);
            // A result that lacks either the Id or the token text is treated as no token, and
            // callers test for null.
            if (newToken.Id == null || newToken.AccessToken == null)
            {
                return null;
            }
            return newToken;
        }




        private Command sendOTPCommand;
        public Command SendOTPCommand
        {
            get
            {
                // Created on first access and then cached; it takes no parameter.
                return sendOTPCommand ??
                    (sendOTPCommand = new Command(async () => ExecuteSendOTPCommand()));
            }
        }


        async void ExecuteSendOTPCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            IsResending = true;
            IsResentStatusVisible = false;
            this.SendOTPCommand.ChangeCanExecute();

            try
            {
                obOTP objOTPInput = new obOTP();
                objOTPInput.UserId = "";
                objOTPInput.OTPCommMode = Models.OTPCommMode.SMS;
                // The number is country code followed directly by phone number, so "44" and "700"
                // send "44700".
                objOTPInput.PhoneNo = CatalogMember.CountryCode + CatalogMember.PhoneNo;

                GenObj GenObjReturn = new GenObj();
                GenObj objReturn = await _DataService.SendOTP(objOTPInput);
                // Only ReturnStatus.Success counts as sent; any other status and any exception set
                // IsResent to false.
                if (objReturn.ReturnStatus == Models.ReturnStatus.Success)
                {
                    IsResent = true;

                }
                else
                {

                    IsResent = false;
                }
            }
            catch (Exception ex)
            {
                IsResent = false;
            }

            IsBusy = false;
            IsResending = false;
            IsResentStatusVisible = true;
            this.sendOTPCommand.ChangeCanExecute();

        }

        private Command verifyOTPCommand;
        public Command VerifyOTPCommand
        {
            get
            {
                // Created on first access and then cached; it takes no parameter.
                return verifyOTPCommand ??
                    (verifyOTPCommand = new Command(async () => ExecuteVerifyOTPCommand()));
            }
        }


        async void ExecuteVerifyOTPCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            IsVerifying = true;
            this.VerifyOTPCommand.ChangeCanExecute();

            // Kept in a local so that sign-up starts only after the busy flags below have been
            // cleared.
            bool codeVerified = false;

            try
            {
                obOTP objOTPInput = new obOTP();
                objOTPInput.UserId = "";
                objOTPInput.OTPCommMode = Models.OTPCommMode.SMS;
                objOTPInput.VerificationCode = VerificationCode;
                objOTPInput.PhoneNo = CatalogMember.CountryCode + CatalogMember.PhoneNo;

                GenObj GenObjReturn = new GenObj();
                GenObj objReturn = await _DataService.VerifyOTP(objOTPInput);
                // A null result is treated the same as a failed status.
                if (objReturn != null && objReturn.ReturnStatus == Models.ReturnStatus.Success)
                {
                    IsVerified = true;
                    codeVerified = true;
                }
                else
                {

                    this.IsVerified = false;
                }
            }
            catch (Exception ex)
            {
                IsVerified = false;
                // The message is set only when an exception is thrown; a rejected code just sets
                // IsVerified to false.
                ErrorMessage = "Verification failed. Please try again.";
            }

            IsBusy = false;
            IsVerifying = false;
            this.VerifyOTPCommand.ChangeCanExecute();


            // IsBusy must already be false here, because ExecuteSignUpCommand returns at once
            // while IsBusy is set; calling it before the reset above would skip registration.
            if (codeVerified)
            {
                SignUpCommand.Execute(CatalogMember);
            }


        }




    }
}
