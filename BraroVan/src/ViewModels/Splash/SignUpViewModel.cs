/*
 * Backs the sign-up screen: it holds bindable form fields, per-field error strings, and the
 * dropdown and country lists that the constructor builds. A form sign-up runs the Is*Valid checks
 * through IsErrorExistsInFormFields, can send an email verification code, and then registers
 * through DataService.AddMe. A social sign-up logs in through IFacebookService and registers the
 * returned profile instead. On success both paths write a Login row and an AccessToken row to
 * App.MyLocalDatabase and then move to the root page. The async handlers share IsBusy as a
 * re-entry guard, and the text-field checks set "" for an empty field and null for a
 * whitespace-only one.
 */
using BraroVan.BLL;
using BraroVan.Helpers;
using BraroVan.Helpers.General;
using BraroVan.Models;
using BraroVan.Models.Facebook;
using BraroVan.Pages.Splash;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using static BraroVan.Services.DataService;

namespace BraroVan.ViewModels.Splash
{
    public class SignUpViewModel : BaseViewModel
    {
        /// <summary>
        /// Filled only by InitializeCountryList from the embedded XML resource; SelectedCountry is
        /// chosen from this list.
        /// </summary>
        List<Country> listCountry;
        public string Name { get { return "Sign Up"; } }

        public List<Country> ListCountry
        {
            get { return listCountry; }
            set
            {
                listCountry = value;
                OnPropertyChanged("ListCountry");
            }
        }
        /// <summary>
        /// Read by IsPhoneNoValid, whose 10-digit length rule applies only when this country's Code
        /// is "+91".
        /// </summary>
        Country selectedCountry;
        public Country SelectedCountry
        {
            get { return selectedCountry; }
            set
            {
                selectedCountry = value;
                OnPropertyChanged("SelectedCountry");
            }
        }

        //Events > to inform to its parent
        public event Action OnBackButtonClicked;

        List<Month> months;
        public List<Month> Months
        {
            get { return months; }
            set
            {
                months = value;
                OnPropertyChanged("Months");
            }
        }

        List<Day> days;
        public List<Day> Days
        {
            get { return days; }
            set
            {
                days = value;
                OnPropertyChanged("Days");
            }
        }

        List<Year> years;
        public List<Year> Years
        {
            get { return years; }
            set
            {
                years = value;
                OnPropertyChanged("Years");
            }
        }

        List<Gender> genders;
        public List<Gender> Genders
        {
            get { return genders; }
            set
            {
                genders = value;
                OnPropertyChanged("Genders");
            }
        }

        Gender selectedGender;
        public Gender SelectedGender
        {
            get { return selectedGender; }
            set
            {
                selectedGender = value;
                OnPropertyChanged("SelectedGender");
            }
        }

        string dateOfBirthDisplay;
        public string DateOfBirthDisplay
        {
            get { return dateOfBirthDisplay; }
            set
            {
                dateOfBirthDisplay = value;
                OnPropertyChanged("DateOfBirthDisplay");
            }
        }
        /// <summary>
        /// Nullable so that "no date picked yet" can be told apart; IsDateOfBirthValid fails only
        /// on the null case.
        /// </summary>
        DateTime? dateOfBirth;
        public DateTime? DateOfBirth
        {
            get { return dateOfBirth; }
            set
            {
                dateOfBirth = value;
                OnPropertyChanged("DateOfBirth");
                // The display text and the error are refreshed only when both guards pass, so a
                // value assigned while the picker is being set up, or before it has been picked
                // even once, changes DateOfBirth alone and leaves DateOfBirthDisplay as it was.
                if (InitializingDOBPickerOnPageLoad == false && DOBPickerSelectedNoOfTimes != 0)
                {
                    if (DateOfBirth.HasValue == true)
                    {
                        // Formats with the current culture's month abbreviation; for example, 5
                        // March 1990 becomes "05 Mar 1990" under an English culture.
                        DateOfBirthDisplay = Convert.ToDateTime(DateOfBirth).ToString("dd MMM yyyy");
                        ErrorDateOfBirth = "";
                    }
                    else
                    {
                        DateOfBirthDisplay = "";
                        ErrorDateOfBirth = "";
                    }
                }
            }
        }

        /// <summary>
        /// Starts at 0 from the constructor and is one of the two guards in the DateOfBirth setter;
        /// while it stays 0, picked dates are not copied into DateOfBirthDisplay.
        /// </summary>
        int dOBPickerSelectedNoOfTimes;
        public int DOBPickerSelectedNoOfTimes
        {
            get { return dOBPickerSelectedNoOfTimes; }
            set
            {
                dOBPickerSelectedNoOfTimes = value;
                OnPropertyChanged("DOBPickerSelectedNoOfTimes");
            }
        }

        /// <summary>
        /// The three Selected*Id setters all call OnChangeDOB, so the date-of-birth error clears as
        /// soon as the last of the three dropdowns leaves its "-1" placeholder.
        /// </summary>
        string selectedMonthId;
        public string SelectedMonthId
        {
            get { return selectedMonthId; }
            set
            {
                selectedMonthId = value;
                OnPropertyChanged("SelectedMonthId");
                OnChangeDOB();
            }

        }

        string selectedDayId;
        public string SelectedDayId
        {
            get { return selectedDayId; }
            set
            {
                selectedDayId = value;
                OnPropertyChanged("SelectedDayId");
                OnChangeDOB();
            }
        }

        string selectedYearId;
        public string SelectedYearId
        {
            get { return selectedYearId; }
            set
            {
                selectedYearId = value;
                OnPropertyChanged("SelectedYearId");
                OnChangeDOB();
            }

        }

        string selectedGenderId;
        public string SelectedGenderId
        {
            get { return selectedGenderId; }
            set
            {
                selectedGenderId = value;
                OnPropertyChanged("SelectedGenderId");
                // "-1" is the placeholder id, so any real choice clears the gender error;
                // IsGenderValid, however, checks SelectedGender and not this id.
                if (selectedGenderId != "-1")
                {
                    ErrorGender = "";
                }
            }
        }

        string email;
        public string Email
        {
            get { return email; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    email = value.Trim();
                }
                else
                {
                    email = value;
                }
                OnPropertyChanged("Email");
            }
        }

        string phoneNo;
        public string PhoneNo
        {
            get { return phoneNo; }
            set
            {
                phoneNo = value;
                OnPropertyChanged("PhoneNo");
            }
        }

        string firstName;
        public string FirstName
        {
            get { return firstName; }
            set
            {
                firstName = value;
                OnPropertyChanged("FirstName");
            }
        }

        string lastName;
        public string LastName
        {
            get { return lastName; }
            set
            {
                lastName = value;
                OnPropertyChanged("LastName");
            }
        }

        string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set
            {
                errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        string errorFacebookLogin;
        public string ErrorFacebookLogin
        {
            get { return errorFacebookLogin; }
            set
            {
                errorFacebookLogin = value;
                OnPropertyChanged("ErrorFacebookLogin");
            }
        }

        string errorEmail;
        public string ErrorEmail
        {
            get { return errorEmail; }
            set
            {
                errorEmail = value;
                OnPropertyChanged("ErrorEmail");
            }
        }

        string errorEmailAvailability;
        public string ErrorEmailAvailability
        {
            get { return errorEmailAvailability; }
            set
            {
                errorEmailAvailability = value;
                OnPropertyChanged("ErrorEmailAvailability");
            }
        }

        string errorEmailText;
        public string ErrorEmailText
        {
            get { return errorEmailText; }
            set
            {
                errorEmailText = value;
                OnPropertyChanged("ErrorEmailText");
            }
        }

        string errorPassword;
        public string ErrorPassword
        {
            get { return errorPassword; }
            set
            {
                errorPassword = value;
                OnPropertyChanged("ErrorPassword");
            }
        }

        string errorPasswordText;
        public string ErrorPasswordText
        {
            get { return errorPasswordText; }
            set
            {
                errorPasswordText = value;
                OnPropertyChanged("ErrorPasswordText");
            }
        }

        string errorPhoneNo;
        public string ErrorPhoneNo
        {
            get { return errorPhoneNo; }
            set
            {
                errorPhoneNo = value;
                OnPropertyChanged("ErrorPhoneNo");
            }
        }

        string errorFirstName;
        public string ErrorFirstName
        {
            get { return errorFirstName; }
            set
            {
                errorFirstName = value;
                OnPropertyChanged("ErrorFirstName");
            }
        }

        string errorLastName;
        public string ErrorLastName
        {
            get { return errorLastName; }
            set
            {
                errorLastName = value;
                OnPropertyChanged("ErrorLastName");
            }
        }

        string errorDateOfBirth;
        public string ErrorDateOfBirth
        {
            get { return errorDateOfBirth; }
            set
            {
                errorDateOfBirth = value;
                OnPropertyChanged("ErrorDateOfBirth");
            }
        }

        string errorGender;
        public string ErrorGender
        {
            get { return errorGender; }
            set
            {
                errorGender = value;
                OnPropertyChanged("ErrorGender");
            }
        }

        bool isEmailOTPSent;
        public bool IsEmailOTPSent
        {
            get { return isEmailOTPSent; }
            set
            {
                isEmailOTPSent = value;
                OnPropertyChanged("IsEmailOTPSent");
            }
        }

        /// <summary>
        /// Second guard in the DateOfBirth setter; while true, date assignments skip the display
        /// and error updates.
        /// </summary>
        bool initializingDOBPickerOnPageLoad = false;
        public bool InitializingDOBPickerOnPageLoad
        {
            get { return initializingDOBPickerOnPageLoad; }
            set
            {
                initializingDOBPickerOnPageLoad = value;
                OnPropertyChanged("InitializingDOBPickerOnPageLoad");
            }
        }

        /// <summary>
        /// Holds the Member passed to the verification-mail command once a code is sent, or once
        /// the email is found to be already verified or already sent a code, for the page to read
        /// after OnEmailOTPSent fires.
        /// </summary>
        Member catalogMember;

        public Member CatalogMember
        {
            get { return catalogMember; }
            set
            {
                catalogMember = value;
                OnPropertyChanged("CatalogMember");
            }
        }

        bool isRunTimePlatformUWP;
        public bool IsRunTimePlatformUWP
        {
            get { return isRunTimePlatformUWP; }
            set
            {
                isRunTimePlatformUWP = value;
                OnPropertyChanged("IsRunTimePlatformUWP");
            }
        }

        //Events > to inform to its parent
        public event Action OnEmailOTPSent;

        /// <summary>
        /// First entry of the year list; InitializeYears counts down 100 years from this value.
        /// </summary>
        int tempCurrentYear = 2016;
        /// <summary>
        /// Runs the setup in order: Facebook service, header flags, dropdown lists, placeholder
        /// selections, country list and default country, the picker counter, and then the Facebook
        /// commands. Any exception is caught and not rethrown, so the steps after a failing one are
        /// not run.
        /// </summary>
        public SignUpViewModel(INavigation navigation = null)
            : base(navigation)
        {
            try
            {
                Navigation = navigation;
                Title = "Sign up Bratevio";

                // May return null when no implementation is registered; FacebookLogin and
                // FacebookLogout use ?. so they do nothing in that case.
                _facebookService = DependencyService.Get<IFacebookService>();

                CurrentHomeMenuViewModel = new HomeMenuViewModel();
                CurrentHomeMenuViewModel.IsTopMailBoxIconVisible = false;
                IsIconHamburgerVisible = false;
                IsIconBackVisible = true;
                IsHomeMenuVisible = false;

                ErrorFacebookLogin = "";

                // The lists are built before the Selected*Id placeholders are set, so the "-1" ids
                // match the first entry of each list.
                InitializeGenders();
                InitializeMonths();
                InitializeDays();
                InitializeYears();

                // Each assignment runs OnChangeDOB, which leaves ErrorDateOfBirth alone here
                // because every id is still "-1".
                SelectedMonthId = "-1";
                SelectedDayId = "-1";
                SelectedYearId = "-1";

                _DataService = new DataService();
                // Must run before the next line, because FirstOrDefault on a null ListCountry
                // would throw.
                InitializeCountryList();

                // Defaults to the entry whose ISO value is "IN"; when none matches,
                // SelectedCountry stays null.
                SelectedCountry = ListCountry.FirstOrDefault(vm => vm.ISO == "IN");

                // Resets the picker counter so that the DateOfBirth setter does not fill the
                // display text until the date has been picked.
                DOBPickerSelectedNoOfTimes = 0;

                FacebookLoginCommand = new Command(FacebookLogin);
                FacebookLogoutCommand = new Command(FacebookLogout);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        /// <summary>
        /// Loads the embedded XML resource and turns each "string-array" element into one Country,
        /// replacing any previous list.
        /// </summary>
        void InitializeCountryList()
        {
            Assembly _assembly = typeof(SignUpViewModel).GetTypeInfo().Assembly;
            XDocument xDoc = new XDocument();
            // The using block disposes the resource stream once XDocument.Load has read it, so the
            // stream is never used after this point.
            using (Stream stream = _assembly.GetManifestResourceStream("BraroVan.Resources.CountryCodes.ctrycallingcodes.xml"))
            {
                xDoc = XDocument.Load(stream);
            }

            ListCountry = new List<Country>();
            foreach (XElement ele in xDoc.Descendants("string-array"))
            {
                var newCountry = new Country();
                int j = 0;
                // Child "item" elements are mapped by position: the 1st gives Code, the 2nd gives
                // Name and the 3rd gives ISO. Any later items are ignored, and an array with fewer
                // items leaves the missing properties at their defaults.
                foreach (XElement ele2 in ele.Elements("item"))
                {
                    j++;
                    string strdata = ele2.Value;
                    if (j == 1)
                        newCountry.Code = strdata;
                    else if (j == 2)
                        newCountry.Name = strdata;
                    else if (j == 3)
                        newCountry.ISO = strdata;
                }
                // Adds through the list's Add, so no PropertyChanged is raised per country; the
                // single notification came from the assignment of the new list.
                this.ListCountry.Add(newCountry);
            }
        }

        /// <summary>
        /// Used by both sign-up paths once the local Login and AccessToken rows are written.
        /// </summary>
        public void GoToHomePage()
        {
            App.GoToRootSolo();
        }
        /// <summary>
        /// Gender ids are the single letters "M", "F" and "N"; this list has no "-1" placeholder
        /// entry, unlike the date lists.
        /// </summary>
        void InitializeGenders()
        {
            Genders = new List<Gender>()
                {
                    new Gender(){GenderName = "Male", GenderId = "M"}
                    ,new Gender(){GenderName = "Female", GenderId = "F"}
                    ,new Gender(){GenderName = "Not specified", GenderId = "N"}
                };
        }

        /// <summary>
        /// Index 0 is the "-1" placeholder, followed by months 1 to 12, for 13 entries in all.
        /// </summary>
        void InitializeMonths()
        {
            Months = new List<Month>()
                {
                    new Month(){MonthName = "Month", MonthId = "-1"}
                    ,new Month(){MonthName = "Jan", MonthId= "1"}
                    ,new Month(){MonthName = "Feb", MonthId= "2"}
                    ,new Month(){MonthName = "Mar", MonthId= "3"}
                    ,new Month(){MonthName = "Apr", MonthId= "4"}
                    ,new Month(){MonthName = "May", MonthId= "5"}
                    ,new Month(){MonthName = "Jun", MonthId= "6"}
                    ,new Month(){MonthName = "Jul", MonthId= "7"}
                    ,new Month(){MonthName = "Aug", MonthId= "8"}
                    ,new Month(){MonthName = "Sep", MonthId= "9"}
                    ,new Month(){MonthName = "Oct", MonthId= "10"}
                    ,new Month(){MonthName = "Nov", MonthId= "11"}
                    ,new Month(){MonthName = "Dec", MonthId= "12"}
                };
        }

        /// <summary>
        /// Always offers days 1 to 31 whatever the selected month, after the "-1" placeholder, for
        /// 32 entries.
        /// </summary>
        void InitializeDays()
        {
            Days = new List<Day>();
            Days.Add(new Day() { DayName = "Day", DayId = "-1" });
            for (int i = 1; i < 32; i++)
            {
                Days.Add(new Day() { DayName = Convert.ToString(i), DayId = Convert.ToString(i) });
            }
        }

        /// <summary>
        /// With tempCurrentYear at 2016 the loop yields 2016 down to 1917, which is 100 years,
        /// after the "-1" placeholder.
        /// </summary>
        void InitializeYears()
        {
            Years = new List<Year>();
            Years.Add(new Year() { YearName = "Year", YearId = "-1" });
            for (int i = tempCurrentYear; i > tempCurrentYear - 100; i--)
            {
                Years.Add(new Year() { YearName = Convert.ToString(i), YearId = Convert.ToString(i) });
            }
        }

        Command signUpCommand;
        public Command SignUpCommand
        {
            get
            {
                // Created lazily on first read; the command is typed as Command<Member>, so the
                // bound CommandParameter must be a Member.
                return signUpCommand ?? (signUpCommand = new Command<Member>(ExecuteSignUpCommand));
            }
        }
        /// <summary>
        /// Registers through AddMe. A positive numeric Id means success: App.member is filled, a
        /// token is generated, the local Login and AccessToken rows are created or updated,
        /// post-sign-up processing runs, and the app navigates home. A null Id maps SignUpError to
        /// ErrorMessage instead.
        /// </summary>
        async void ExecuteSignUpCommand(Member _member)
        {
            // Returns at once while another handler is running; IsBusy is shared across this view
            // model's handlers.
            if (IsBusy)
                return;

            IsBusy = true;
            // Re-evaluates CanExecute so the bound control can show that the command is busy.
            SignUpCommand.ChangeCanExecute();

            try
            {
                //Now register user
                Member retmember = await _DataService.AddMe(_member);

                // Convert.ToInt64 throws on a non-numeric Id; the catch below then shows the
                // generic failure message.
                if (retmember.Id != null && Convert.ToInt64(retmember.Id) > 0)
                {
                    //Insert member details locally
                    App.member.Id = retmember.Id;
                    App.member.FirstName = _member.FirstName;
                    App.member.LastName = _member.LastName;
                    // When no screen name was given, it is built as "First Last", for example "Ann
                    // Lee".
                    if (_member.ScreenName != null && _member.ScreenName != "")
                    {
                        App.member.ScreenName = _member.ScreenName;
                    }
                    else
                    {
                        App.member.ScreenName = _member.FirstName + " " + _member.LastName;
                    }
                    App.member.EmailAddress = _member.EmailAddress;
                    // Form sign-ups are stored with UserType "1"; the Facebook path instead copies
                    // the UserType returned by the server.
                    App.member.UserType = "1";

                    //Generate Token for signed up user asynchronously
                    Models.Token newToken = await GenerateAccessTokenFromEmail(_member.EmailAddress);

                    // The busy flag is reset here because the reset at the end of the method is
                    // not in a finally block and would not run after this return. App.member has
                    // already been updated at this point, but no local rows are written.
                    if (newToken == null)
                    {
                        IsBusy = false;
                        signUpCommand.ChangeCanExecute();
                        return;
                    }

                    //Inserting Login
                    Login user = await App.MyLocalDatabase.GetLoginOfSpecificUser(Convert.ToInt64(App.member.Id));
                    // Upsert by user id: an existing Login row gets a fresh LoginOn and a cleared
                    // LogoutOn, and otherwise a new row is added.
                    if (user != null)
                    {
                        user.LoginOn = DateTime.UtcNow;
                        user.LogoutOn = null;
                        await App.MyLocalDatabase.UpdateLogin(user);
                    }
                    else
                    {
                        Login newLogin = new Login();

                        newLogin.UserId = Convert.ToInt64(retmember.Id);
                        newLogin.LoginOn = DateTime.UtcNow;
                        newLogin.LogoutOn = null;
                        await App.MyLocalDatabase.AddLogin(newLogin);
                    }
                    //Updating AccessToken
                    AccessToken existingAccessToken = await App.MyLocalDatabase.GetAccessTokenOfSpecificUser(Convert.ToInt64(App.member.Id));

                    // The update copies the stored row's Id and UserId so that it targets the same
                    // local row, and replaces only the token text and its server id.
                    if (existingAccessToken != null)
                    {
                        AccessToken accessToken = new AccessToken();
                        accessToken.UserId = existingAccessToken.UserId;
                        accessToken.Id = existingAccessToken.Id;
                        accessToken.Access_Token = newToken.AccessToken;
                        accessToken.AccessTokenId = Convert.ToInt64(newToken.Id);
                        await App.MyLocalDatabase.UpdateAccessToken(accessToken);
                    }
                    else
                    {
                        AccessToken accessToken = new AccessToken();

                        accessToken.UserId = Convert.ToInt64(App.member.Id);
                        accessToken.Access_Token = newToken.AccessToken;
                        accessToken.AccessTokenId = Convert.ToInt64(newToken.Id);
                        await App.MyLocalDatabase.AddAccessToken(accessToken);
                    }

                    // Runs after both local rows are written and before navigation, so the
                    // post-sign-up step can rely on them.
                    clsMessengerInfo clsMsg = new clsMessengerInfo();
                    await clsMsg.DoRequiredProcessingAfterSignUp();

                    GoToHomePage();
                }
                else if (retmember.Id == null)
                {
                    // Only these two SignUpError values produce a message; any other error leaves
                    // ErrorMessage unchanged.
                    if (retmember.SignUpError == SignUpError.EmailNotAvailable)
                    {
                        ErrorMessage = "This email is not available.";
                    }
                    else if (retmember.SignUpError == SignUpError.ScreenNameNotAvailable)
                    {
                        ErrorMessage = "This screen name is not available.";
                    }
                }
            }
            catch (Exception)
            {
                // Covers network, conversion and local database failures alike with one generic
                // message.
                ErrorMessage = "Sign up could not be completed. Please try again.";
            }

            // Runs after both the success and the error branches; only the token-failure branch
            // returns earlier, and that branch resets the flag itself.
            IsBusy = false;
            signUpCommand.ChangeCanExecute();
        }

        /// <summary>
        /// Asks the server whether Email is free. On false it sets the availability, text and email
        /// errors; on true it sets ErrorEmailAvailability to null. IsErrorExistsInFormFields reads
        /// ErrorEmailAvailability, so this method has to run first for that check to take effect.
        /// Exceptions are passed on to the caller.
        /// </summary>
        public async Task<Boolean> IsEmailAvailable()
        {
            // Clears the previous result first, so a failed call leaves "" and not an old message.
            ErrorEmailAvailability = "";
            try
            {
                Boolean isEmailAvailable = await _DataService.IsEmailAvailable(Email);
                if (isEmailAvailable == false)
                {
                    ErrorEmailAvailability = "This email address is not available.";
                    ErrorEmailText = "Not available";
                    ErrorEmail = ErrorEmailAvailability;
                    return false;
                }
                else
                {
                    ErrorEmailAvailability = null;
                    ErrorEmailText = "";
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns true for a null, empty or whitespace-only Email; ErrorEmail becomes "" in the
        /// first case and null in the second.
        /// </summary>
        public Boolean IsEmailNull()
        {
            if (string.IsNullOrEmpty(Email) || Email == "")
            {
                ErrorEmail = "";
                return true;
            }
            else if (!string.IsNullOrEmpty(Email) && Email.Trim() == "")
            {
                ErrorEmail = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same empty and whitespace handling as IsEmailNull but returns false for those
        /// cases, and then checks the format with gnFunctions.IsValidEmail.
        /// </summary>
        public Boolean IsEmailValid()
        {
            if (string.IsNullOrEmpty(Email) || Email == "")
            {
                ErrorEmail = "";
                return false;
            }
            else if (!string.IsNullOrEmpty(Email) && Email.Trim() == "")
            {
                ErrorEmail = null;
                return false;
            }
            // Reached only for non-blank input; on a failed format check both the short and the
            // long error text are set.
            gnFunctions gn = new gnFunctions();
            if (!gn.IsValidEmail(Email))
            {
                ErrorEmail = "Invalid Email address.";
                ErrorEmailText = "Invalid email address.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Has no await inside, so the returned task is already complete. It checks null or empty,
        /// then spaces, then the rules in TestPassword with a length of 6 to 20 and at least one
        /// letter, one digit and one other character.
        /// </summary>
        public async Task<Boolean> IsPasswordValid(string _password)
        {
            if (_password == null)
            {
                ErrorPassword = "This is required.";
                return false;
            }
            else if (_password == "")
            {
                ErrorPassword = "This is required.";
                return false;
            }

            // Spaces are rejected here, before TestPassword runs, where a space would otherwise
            // count as a special character.
            if (_password.Contains(" "))
            {
                ErrorPassword = "Spaces are not allowed in password.";
                ErrorPasswordText = "Not a valid password";
                return false;
            }

            //Rule: The Minimum length of password should be 6 (maximum is 20) with at least one alphabetic, 1 numeric, and 1 special character
            if (TestPassword(_password, 6, 20, 1, 1, 1) == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Blank input fails with "" or null as in the other text checks. Numeric input is
        /// normalised by parsing, and the length rule then applies only when the selected country's
        /// Code is "+91".
        /// </summary>
        public Boolean IsPhoneNoValid()
        {
            if (string.IsNullOrEmpty(PhoneNo) || PhoneNo == "")
            {
                ErrorPhoneNo = "";
                return false;
            }
            else if (!string.IsNullOrEmpty(PhoneNo) && PhoneNo.Trim() == "")
            {
                ErrorPhoneNo = null;
                return false;
            }

            // Round-tripping through Int64 drops leading zeros and writes the result back through
            // the property, so the UI shows it; for example, "09876543210" (11 characters) becomes
            // "9876543210" (10). Input that does not parse is left unchanged.
            long temp = 0;
            if (Int64.TryParse(PhoneNo, out temp))
            {
                PhoneNo = Convert.ToString(temp);
            }

            // Together with the next branch, this requires exactly 10 characters for "+91"; for
            // any other country code every non-blank value passes. SelectedCountry must not be
            // null here.
            if ((!string.IsNullOrEmpty(PhoneNo) && PhoneNo.Length < 10) && (SelectedCountry.Code == "+91"))
            {
                ErrorPhoneNo = "Number not valid";
                return false;
            }
            else if ((!string.IsNullOrEmpty(PhoneNo) && PhoneNo.Length > 10) && (SelectedCountry.Code == "+91"))
            {
                ErrorPhoneNo = "Number not valid";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Blank names fail; "" marks an empty field and null marks a whitespace-only one, so
        /// IsErrorExistsInFormFields can tell them apart.
        /// </summary>
        public Boolean IsFirstNameValid()
        {
            if (string.IsNullOrEmpty(FirstName) || FirstName == "")
            {
                ErrorFirstName = "";
                return false;
            }
            else if (!string.IsNullOrEmpty(FirstName) && FirstName.Trim() == "")
            {
                ErrorFirstName = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same blank rules as IsFirstNameValid, applied to LastName.
        /// </summary>
        public Boolean IsLastNameValid()
        {
            if (string.IsNullOrEmpty(LastName) || LastName == "")
            {
                ErrorLastName = "";
                return false;
            }
            else if (!string.IsNullOrEmpty(LastName) && LastName.Trim() == "")
            {
                ErrorLastName = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks only the DateOfBirth value; the three Selected*Id dropdowns are not consulted
        /// here.
        /// </summary>
        public Boolean IsDateOfBirthValid()
        {
            if (DateOfBirth.HasValue == false)
            {
                ErrorDateOfBirth = "This information is required";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks SelectedGender and not SelectedGenderId, so only the picked Gender object
        /// matters.
        /// </summary>
        public Boolean IsGenderValid()
        {
            if (SelectedGender == null)
            {
                ErrorGender = "This information is required";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs every check without stopping at the first failure, so every field's error appears
        /// at once. Returns true when at least one check fails.
        /// </summary>
        public async Task<bool> IsErrorExistsInFormFields(Member _member)
        {
            bool errorexists = false;
            // An empty field's "" error is replaced by "This is required", while a whitespace-only
            // field keeps its null error and is still counted as an error.
            if (this.IsEmailValid() == false)
            {
                if (ErrorEmail == "")
                {
                    ErrorEmail = "This is required";
                }
                errorexists = true;
            }
            else if (this.ErrorEmailAvailability != null && this.ErrorEmailAvailability != "")
            {
                // Reached only when the format is valid and IsEmailAvailable has left a non-empty
                // availability error.
                this.ErrorEmail = "This email address is not available";
                errorexists = true;
            }

            // The password comes from the Member argument, because this view model has no password
            // property.
            if (await this.IsPasswordValid(_member.Password) == false)
            {
                if (ErrorPassword == "")
                {
                    ErrorPassword = "This is required";
                }
                errorexists = true;
            }

            if (this.IsPhoneNoValid() == false)
            {
                if (ErrorPhoneNo == "")
                {
                    ErrorPhoneNo = "This is required";
                }
                errorexists = true;
            }

            if (this.IsFirstNameValid() == false)
            {
                if (this.ErrorFirstName == "")
                {
                    this.ErrorFirstName = "This is required";
                }
                errorexists = true;
            }

            if (this.IsLastNameValid() == false)
            {
                if (this.ErrorLastName == "")
                {
                    this.ErrorLastName = "This is required";
                }
                errorexists = true;
            }

            // These two checks set their own error text, so only the flag is updated here.
            if (this.IsDateOfBirthValid() == false)
            {
                errorexists = true;
            }
            if (this.IsGenderValid() == false)
            {
                errorexists = true;
            }
            return errorexists;
        }

        /// <summary>
        /// Turns an empty stored id into null, so callers test a single case.
        /// </summary>
        public async Task<string> GetMessengerIdFromLocalDB()
        {
            string messengerId = await App.MyLocalDatabase.ReadMessengerIdAsString();
            if (messengerId == null || messengerId == "")
            {
                return null;
            }
            return messengerId;
        }

        /// <summary>
        /// Passes the AddMessengerInfo result straight back to the caller.
        /// </summary>
        public async Task<bool> InsertMessengerInfoInLocalDB(obMessenger obMessengerInput)
        {
            return await App.MyLocalDatabase.AddMessengerInfo(obMessengerInput);
        }

        // Returns an Access Token for the specified email of member
        async Task<Models.Token> GenerateAccessTokenFromEmail(string email)
        {
            // The request carries only the email address. The result is treated as a failure and
            // null is returned unless the server fills both Id and AccessToken.
            Models.Token _token = new Models.Token();
            _token.EmailAddress = email;
            _token = await _DataService.GenerateAccessTokenAsync(_token);
            if (_token.Id == null || _token.AccessToken == null)
            {
                return null;
            }
            return _token;
        }

        /// <summary>
        /// Clears the date-of-birth error once day, month and year all hold real values. A null
        /// error also passes the != "" test and is set to "".
        /// </summary>
        private void OnChangeDOB()
        {
            if (this.ErrorDateOfBirth != "" &&
                this.SelectedDayId != "-1" && this.SelectedMonthId != "-1" && this.SelectedYearId != "-1")
            {
                ErrorDateOfBirth = "";
            }
        }


        /// <summary>
        /// ASCII-only letter test; for example, 'é' returns false here, although char.IsLetter
        /// would return true.
        /// </summary>
        static bool IsLetter(char c)
        {
            return ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'));
        }

        static bool IsDigit(char c)
        {
            return (c >= '0' && c <= '9');
        }

        /// <summary>
        /// True for printable ASCII codes 33 to 126 that are neither digits nor letters: '!' (33)
        /// passes, while space (32) and DEL (127) do not.
        /// </summary>
        static bool IsSymbol(char c)
        {
            return c > 32 && c < 127 && !IsDigit(c) && !IsLetter(c);
        }

        /// <summary>
        /// Checks in a fixed order (minimum length, maximum length, letters, digits, then other
        /// characters), and the first rule that fails sets the message and returns false. For
        /// example, "abc12" fails on length, "abcdef1" fails on the special character, and "abc12!"
        /// passes.
        /// </summary>
        bool TestPassword(String passwordText, int minimumLength = 6, int maximumLength = 20,
            int minimumLetters = 1, int minimumNumbers = 1, int minimumSpecialCharacters = 1)
        {
            int letters = 0, numbers = 0, symbols = 0;
            if (passwordText.Length < minimumLength)
            {
                ErrorPassword = "Min " + minimumLength.ToString() + " characters required";
                ErrorPasswordText = "Min " + minimumLength.ToString() + " characters required";
                return false;
            }
            if (passwordText.Length > maximumLength)
            {
                ErrorPassword = "Max characters allowed: " + maximumLength.ToString();
                ErrorPasswordText = "Max characters allowed: " + maximumLength.ToString();
                return false;
            }
            // Counts with char.IsLetter and char.IsDigit, which accept Unicode letters and digits
            // and not only ASCII.
            foreach (char c in passwordText)
            {
                if (char.IsLetter(c))
                {
                    letters++;
                }
                if (char.IsDigit(c))
                {
                    numbers++;
                }
                // Any character that is neither a letter nor a digit counts as special, including
                // punctuation and non-ASCII symbols.
                if (!char.IsDigit(c) && !char.IsLetter(c))
                {
                    symbols++;
                }
            }
            if (letters < minimumLetters)
            {
                ErrorPassword = "Should contain Alphabet character";
                ErrorPasswordText = "Should contain Alphabet character(s)";
                return false;
            }
            if (numbers < minimumNumbers)
            {
                ErrorPassword = "Should contain number";
                ErrorPasswordText = "Should contain number(s)";
                return false;
            }
            if (symbols < minimumSpecialCharacters)
            {
                ErrorPassword = "Should contain special character";
                ErrorPasswordText = "Should contain special character(s)";
                return false;
            }
            return true;
        }

        //Start: Send mail for verifying e-mail in SignUpPage
        public async void ExecuteSendMailForVerifyingEmailCommand(Member _member)
        {
            // The finally block resets IsBusy on every exit, including the early returns below.
            // Unlike the sign-up command, this handler does not call ChangeCanExecute.
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                // Runs the server availability check before the cached lists are consulted, so the
                // call happens on every invocation and its error texts are set even when a cached
                // path returns early.
                Boolean isEmailValid = await IsEmailAvailable();

                Boolean isEmailAlreadyVerified = false;

                // An email already listed in App.VerifiedEmailsList skips sending a code, and the
                // page is told to continue as if one had been sent.
                if (App.VerifiedEmailsList != null && App.VerifiedEmailsList.Count > 0
                    && App.VerifiedEmailsList.FirstOrDefault(vm => vm.EmailAddress == Email) != null)
                {
                    isEmailAlreadyVerified = true;
                    IsEmailOTPSent = true;
                    CatalogMember = _member;
                    OnEmailOTPSent(); //firing event to notify pageload of OTP Sent
                    return;
                }
                // An email that already received a code in this session is not sent another; the
                // event fires again so the page can move on to code entry.
                if (App.EmailsWhereOTPIsSent != null && App.EmailsWhereOTPIsSent.Contains(Email))
                {
                    IsEmailOTPSent = true;
                    CatalogMember = _member;
                    OnEmailOTPSent(); //firing event to notify pageload of OTP Sent
                    return;
                }
                // A code is requested only when the server reported the address available and it
                // is not already verified.
                if (isEmailValid == true && isEmailAlreadyVerified == false)
                {
                    obOTP otpObj = new obOTP();
                    otpObj.UserId = ""; //As yet it is not done the identification of UID
                    otpObj.OTPCommMode = OTPCommMode.EmailAddress;
                    otpObj.EmailAddress = this.Email;
                    // The request sets ResendCount to 1 and sends no user id.
                    otpObj.ResendCount = 1;
                    otpObj.SiteId = App.SiteId;

                    GenObj genObj = new GenObj();
                    genObj = await _DataService.SendOTP(otpObj);

                    // Only a Success status marks the code as sent; any other status sets
                    // IsEmailOTPSent to false with no error message.
                    if (genObj.ReturnStatus == ReturnStatus.Success)
                    {
                        IsEmailOTPSent = true;
                        CatalogMember = _member;

                        // The session list is created on first use and keeps each address once,
                        // which is what the earlier check relies on to stop a second send.
                        if (App.EmailsWhereOTPIsSent == null)
                        {
                            App.EmailsWhereOTPIsSent = new List<string>();
                        }
                        if (App.EmailsWhereOTPIsSent.Contains(CatalogMember.EmailAddress) == false)
                        {
                            App.EmailsWhereOTPIsSent.Add(CatalogMember.EmailAddress);
                        }
                        OnEmailOTPSent(); //firing event to notify pageload of OTP Sent
                    }
                    else
                    {
                        IsEmailOTPSent = false;
                    }
                }
            }
            catch (Exception)
            {
                // Also reached if OnEmailOTPSent has no subscriber, because raising a null event
                // throws.
                ErrorMessage = "Verification code could not be sent. Please try again.";
            }
            finally
            {
                // Runs on every exit, so the next tap is accepted even after an early return or an
                // exception.
                IsBusy = false;
            }
        }
        //End: Send mail for verifying e-mail in SignUpPage

        //Start: Execute the Back Button Click
        public override async void ExecuteOnBackButtonClickCommand(object parameter)
        {
            // Uses the same IsBusy guard as the other handlers, so a back tap during a sign-up or
            // a send is ignored.
            if (IsBusy)
                return;

            IsBusy = true;
            OnBackButtonClickCommand.ChangeCanExecute();

            try
            {
                // The parent handles the back navigation; an exception from it, including one from
                // having no subscriber, is caught and not rethrown.
                OnBackButtonClicked();
                return;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                // The finally block also runs after the return inside try, so the busy state is
                // always cleared.
                IsBusy = false;
                OnBackButtonClickCommand.ChangeCanExecute();
            }
        }
        //End: Execute the Back Button Click

        Command connectWithFacebookCommand;
        /// <summary>
        /// Created lazily on first read and cached in its backing field.
        /// </summary>
        public Command ConnectWithFacebookCommand
        {
            get
            {
                return connectWithFacebookCommand ?? (connectWithFacebookCommand = new Command(ExecuteConnectWithFacebookCommand));

            }
        }
        /// <summary>
        /// Opens the profile page with a new view model that shares this Navigation; any push
        /// failure is ignored.
        /// </summary>
        private async void ExecuteConnectWithFacebookCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            ConnectWithFacebookCommand.ChangeCanExecute();

            try
            {
                await Navigation.PushAsync(new FacebookProfilePage()
                {
                    BindingContext = new FacebookProfileViewModel(Navigation) { Navigation = Navigation }
                });
            }
            catch
            {
            }
            finally
            {
                // Re-enables the command whether or not the push succeeded.
                IsBusy = false;
                ConnectWithFacebookCommand.ChangeCanExecute();
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// Set in the constructor to a new HomeMenuViewModel with the mailbox icon hidden.
        /// </summary>
        public HomeMenuViewModel CurrentHomeMenuViewModel
        {
            get { return currentHomeMenuViewModel; }
            set
            {
                currentHomeMenuViewModel = value;
                OnPropertyChanged("CurrentHomeMenuViewModel");
            }
        }
        /// <summary>
        /// Set to true after any Facebook callback without an exception, even when the email is
        /// missing, and to false by FacebookLogout.
        /// </summary>
        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set
            {
                _isLoggedIn = value;
                OnPropertyChanged("IsLoggedIn");
            }
        }

        /// <summary>
        /// Holds the last profile returned by the Facebook callback; InsertUserInfo reads it to
        /// build the Member.
        /// </summary>
        public FacebookUser FacebookUser
        {
            get { return _facebookUser; }
            set
            {
                _facebookUser = value;
                OnPropertyChanged("FacebookUser");
            }
        }

        /// <summary>
        /// Both commands are assigned in the constructor; the protected setter lets derived view
        /// models replace them.
        /// </summary>
        public Command FacebookLoginCommand { get; protected set; }
        public Command FacebookLogoutCommand { get; protected set; }

        /// <summary>
        /// Created in the constructor and used by sign-up, the email check, OTP sending and token
        /// generation; InsertUserInfo creates its own instance.
        /// </summary>
        DataService _DataService;
        HomeMenuViewModel currentHomeMenuViewModel;
        string _message;
        bool _isLoggedIn;

        FacebookUser _facebookUser;

        /// <summary>
        /// Null when DependencyService has no registered implementation.
        /// </summary>
        IFacebookService _facebookService;

        /// <summary>
        /// Logs out first so each attempt starts a fresh session, then starts the login with
        /// OnFacebookLoginCompleted as the callback.
        /// </summary>
        private void FacebookLogin()
        {
            ErrorFacebookLogin = "";
            FacebookLogout();
            _facebookService?.Login(OnFacebookLoginCompleted);
        }

        /// <summary>
        /// IsLoggedIn is set to false even when no service is available.
        /// </summary>
        private void FacebookLogout()
        {
            _facebookService?.Logout();

            IsLoggedIn = false;
        }

        /// <summary>
        /// A callback that carries an exception is ignored without any message. Without an email no
        /// account is created and an error is shown; with an email the profile is registered
        /// through InsertUserInfo.
        /// </summary>
        private async void OnFacebookLoginCompleted(FacebookUser facebookUser, Exception exception)
        {

            if (exception == null)
            {
                FacebookUser = facebookUser;
                // The account flow needs an email address both to register the member and to
                // request a token, so a profile without one stops here.
                if (FacebookUser.Email == null || FacebookUser.Email == "")
                {
                    this.ErrorFacebookLogin = "Error connecting via Facebook. Email not received.";
                    IsLoggedIn = true;
                }
                else
                {
                    IsLoggedIn = true;
                    await InsertUserInfo();
                }
            }
        }

        /// <summary>
        /// Registers the Facebook profile and treats "email not available" as an existing account
        /// to log into. It then writes the local Login row and either creates a token or refreshes
        /// the most recent one. It navigates home only when the token step completes; exceptions
        /// are swallowed and IsBusy is reset.
        /// </summary>
        private async Task InsertUserInfo()
        {
            Boolean IsProcessCompleted = false;
            try
            {
                IsBusy = true;
                // This local instance shadows the field of the same name inside this method.
                DataService _DataService = new DataService();
                Member _member = new Member();
                _member.FirstName = FacebookUser.FirstName;
                _member.LastName = FacebookUser.LastName;
                _member.FBUserId = FacebookUser.Id;
                // An empty gender string is sent as null.
                if (FacebookUser.Gender == null || FacebookUser.Gender == "")
                {
                    _member.Gender = null;
                }
                else
                {
                    _member.Gender = FacebookUser.Gender;
                }
                _member.EmailAddress = FacebookUser.Email;
                _member.SiteId = App.SiteId;
                _member.SignUpMode = SignUpMode.SocialMediaSignUp;
                _member.SignUpSocialSite = SignUpSocialSite.Facebook;
                // The messenger id comes from AppObject, so it has to be set there before this
                // call for the server to receive it.
                _member.MessengerId = AppObject.MessengerId;
                // The returned member's ReturnStatus decides whether this is a new account or an
                // existing one.
                Member retmems = await _DataService.AddMe(_member);
                Boolean IsUserAddedToLocalStore = false;
                //store in local memory
                if (retmems.ReturnStatus == ReturnStatus.Success)
                {
                    // Screen name is "First Last", or just the first name when LastName is "".
                    _member.ScreenName = _member.FirstName;
                    if (_member.LastName != "")
                        _member.ScreenName = _member.ScreenName + " " + _member.LastName;
                    _member.Id = retmems.Id;
                    _member.UserType = retmems.UserType;
                    IsUserAddedToLocalStore = true;
                }
                else if (retmems.ReturnStatus == ReturnStatus.ErrorOccurred)
                {
                    // An existing email is treated as a login: the server's Id, UserType and
                    // screen name, if any, are used for the local store.
                    if (retmems.SignUpError == SignUpError.EmailNotAvailable)
                    {
                        if (retmems.ScreenName != null && retmems.ScreenName != "")
                        {
                            _member.ScreenName = retmems.ScreenName;
                        }
                        else
                        {
                            _member.ScreenName = _member.FirstName;
                            if (_member.LastName != "")
                                _member.ScreenName = _member.ScreenName + " " + _member.LastName;
                        }
                        _member.Id = retmems.Id;
                        _member.UserType = retmems.UserType;
                        IsUserAddedToLocalStore = true;
                    }
                }

                Login newLogin = new Login();
                // Only an added or existing account becomes App.member and gets a Login row; any
                // other status skips this block.
                if (IsUserAddedToLocalStore == true)
                {
                    App.member = _member;
                    AppObject.member = App.member;

                    newLogin = await GetLoginOfSpecificUserFromLocalDB(App.member.Id);
                    if (newLogin != null)
                    {
                        newLogin.LoginOn = DateTime.UtcNow;
                        newLogin.LogoutOn = null;
                        await UpdateLoginInLocalDB(newLogin);
                    }
                    else
                    {
                        await InsertLoginInLocalDB(App.member.Id);
                    }
                }

                // Reads the token for App.member.Id, which still holds the previous member when
                // the block above was skipped.
                AccessToken existingAccessToken = await App.MyLocalDatabase.
                    ReadMostRecentAccessToken(Convert.ToInt64(App.member.Id));
                // Without a stored token a new one is requested by email and stored;
                // IsProcessCompleted is set here whatever InsertAccessTokenInLocalDB returns.
                if (existingAccessToken == null)
                {
                    Token token = new Token();
                    token.EmailAddress = FacebookUser.Email;
                    Token retToken = await _DataService.GenerateAccessTokenAsync(token);
                    await InsertAccessTokenInLocalDB(retToken);
                    IsProcessCompleted = true;
                }
                else
                {
                    Token token = new Token();
                    token.UserId = Convert.ToString(existingAccessToken.UserId);
                    token.Id = Convert.ToString(existingAccessToken.AccessTokenId);
                    token.AccessToken = existingAccessToken.Access_Token;
                    token.CreatedOn = existingAccessToken.CreatedOn;
                    // The stored token's fields are sent to request a replacement; only a non-null
                    // reply updates the row and marks the process complete.
                    Token retToken = await _DataService.GenerateNewAccessToken(token);
                    if (retToken != null)
                    {
                        Boolean retbool = await UpdateAccessTokenInLocalDB(retToken, existingAccessToken);
                        IsProcessCompleted = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                // Navigation happens only after the token step completes, so a failure anywhere
                // earlier leaves the user on this page.
                if (IsProcessCompleted == true)
                {
                    GoToHomePage();
                }
            }
        }

        /// <summary>
        /// Convert.ToInt64 maps a null uid to 0 and throws FormatException on non-numeric text.
        /// </summary>
        public async Task<bool> InsertLoginInLocalDB(string uid)
        {
            Login newLogin = new Login();
            newLogin.UserId = Convert.ToInt64(uid);
            newLogin.LoginOn = DateTime.UtcNow;
            newLogin.LogoutOn = null;
            return await App.MyLocalDatabase.AddLogin(newLogin);
        }

        /// <summary>
        /// Null UserId or Id strings become 0 through Convert.ToInt64.
        /// </summary>
        public async Task<bool> InsertAccessTokenInLocalDB(Token token)
        {
            AccessToken newAccessToken = new AccessToken();
            newAccessToken.UserId = Convert.ToInt64(token.UserId);
            newAccessToken.AccessTokenId = Convert.ToInt64(token.Id);
            newAccessToken.Access_Token = token.AccessToken;
            return await App.MyLocalDatabase.AddAccessToken(newAccessToken);
        }

        /// <summary>
        /// Mutates the stored row in place, keeping its key and UserId, and replaces only the token
        /// text and its server id.
        /// </summary>
        public async Task<bool> UpdateAccessTokenInLocalDB(Token token, AccessToken accessToken)
        {
            accessToken.Access_Token = token.AccessToken;
            accessToken.AccessTokenId = Convert.ToInt64(token.Id);
            return await App.MyLocalDatabase.UpdateAccessToken(accessToken);
        }

        public async Task<bool> UpdateLoginInLocalDB(Login login)
        {
            return await App.MyLocalDatabase.UpdateLogin(login);
        }
        
        /// <summary>
        /// Converts the id the same way as InsertLoginInLocalDB and returns the lookup result as
        /// is.
        /// </summary>
        public async Task<Login> GetLoginOfSpecificUserFromLocalDB(string uid)
        {
            return await App.MyLocalDatabase.GetLoginOfSpecificUser(Convert.ToInt64(uid));
        }
    }
}
