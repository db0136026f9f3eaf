/*
 * Backs a sign-up screen: it holds the form's bound values and per-field error strings, builds the
 * country-code list from an embedded XML resource, validates the fields and runs the sign-up flow.
 * Submitting through SignUpNewCommand validates first, then sends the user to email verification
 * and, for +91 numbers, phone verification. Those pages' results come back through
 * OnValueReceivedFromPushedPage, which runs the command again. Each command method checks and sets
 * the shared IsBusy flag, so a command started while another is running returns at once. A
 * Facebook path builds a Member from the returned profile, registers it, stores login and
 * access-token rows locally, then calls GoToHomePage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xamarin.Forms;
using BraroVan.Helpers.General;
using BraroVan.Models;
using BraroVan.Models.Facebook;
using BraroVan.Services;
using BraroVan.Services.Facebook;
using BraroVan.Statics;
using BraroVan.ViewModels.Splash;
using BraroVan.Pages.Splash;
using BraroVan.ViewModels.Base;
using BraroVan.Pages;
using BraroVan.Helpers;
using BraroVan.BLL;
using System.IO;

namespace BraroVan.ViewModels.SignInN
{
    /// <summary>
    /// The validators use an empty string in an Error property to mean a required field was left
    /// empty, and null for input that was only whitespace. IsErrorExistsInFormFields later replaces
    /// the empty string with "This is required" and leaves null as it is.
    /// </summary>
    public class SignUpNViewModel : BaseViewModel
    {
        #region "object properties"
        /// <summary>
        /// Holds pinned entries at the head, followed by every country read from the resource;
        /// InitializeCountryList sets the order.
        /// </summary>
        private List<obCountry> listCountry;

        public List<obCountry> ListCountry
        {
            get { return listCountry; }
            set { listCountry = value; OnPropertyChanged(nameof(ListCountry)); }
        }


        /// <summary>
        /// IsPhoneNoValid reads its Code and compares it with "+91", so it must be set before phone
        /// validation runs; ExecuteLoadCountriesCommand sets it once the list is loaded.
        /// </summary>
        private obCountry selectedCountry;

        public obCountry SelectedCountry
        {
            get { return selectedCountry; }
            set { selectedCountry = value; OnPropertyChanged(nameof(SelectedCountry)); }
        }

        private List<Month> months;
        private List<Day> days;
        private List<Year> years;
        private List<Gender> genders;
        /// <summary>
        /// IsGenderValid tests only this object for null, not SelectedGenderId.
        /// </summary>
        private Gender selectedGender;

        public List<Month> Months
        {
            get { return months; }
            set { months = value; OnPropertyChanged(nameof(Months)); }
        }
        public List<Day> Days
        {
            get { return days; }
            set { days = value; OnPropertyChanged(nameof(Days)); }
        }
        public List<Year> Years
        {
            get { return years; }
            set { years = value; OnPropertyChanged(nameof(Years)); }
        }
        public List<Gender> Genders
        {
            get { return genders; }
            set { genders = value; OnPropertyChanged(nameof(Genders)); }
        }
        public Gender SelectedGender
        {
            get { return selectedGender; }
            set { selectedGender = value; OnPropertyChanged(nameof(SelectedGender)); }
        }

        private string dateOfBirthDisplay;
        private DateTime? dateOfBirth;
        /// <summary>
        /// Stays at zero until set from outside; while it is zero, the DateOfBirth setter does not
        /// refresh DateOfBirthDisplay or the date error.
        /// </summary>
        private int dOBPickerSelectedNoOfTimes;
        private string selectedMonthId;
        private string selectedDayId;
        private string selectedYearId;
        private string selectedGenderId;
        private string email;
        private string phoneNo;
        private string fullName;
        private string firstName;
        private string lastName;
        private string errorMessage;
        private string errorFacebookLogin;
        private string errorEmail;
        /// <summary>
        /// Set to "" on entry to IsEmailAvailable, to a message when the server rejects the
        /// address, and to null when it accepts; IsErrorExistsInFormFields treats any non-empty
        /// value as a blocking error.
        /// </summary>
        private string errorEmailAvailability;
        private string errorEmailText;
        private string errorPassword;
        private string errorPasswordText;
        private string errorPhoneNo;
        private string errorFullName;
        private string errorFirstName;
        private string errorLastName;
        private string errorDateOfBirth;
        private string errorGender;
        private bool isEmailOTPSent;

        public string DateOfBirthDisplay
        {
            get { return dateOfBirthDisplay; }
            set { dateOfBirthDisplay = value; OnPropertyChanged(nameof(DateOfBirthDisplay)); }
        }

        public DateTime? DateOfBirth
        {
            get { return dateOfBirth; }
            set
            {
                dateOfBirth = value;
                OnPropertyChanged(nameof(DateOfBirth));
                // Display text and error are refreshed only after page initialisation has finished
                // and the picker has been used at least once, so a value assigned during page load
                // leaves the display as it was.
                if (!InitializingDOBPickerOnPageLoad && DOBPickerSelectedNoOfTimes != 0)
                {
                    if (DateOfBirth != null)
                    {
                        // Convert.ToDateTime unboxes the nullable value; the format gives a
                        // two-digit day, the abbreviated month name from the current culture and a
                        // four-digit year.
                        DateOfBirthDisplay = Convert.ToDateTime(DateOfBirth).ToString("dd MMM yyyy");
                        ErrorDateOfBirth = "";
                    }
                    else
                    {
                        // Clearing the date also clears both the display and the error, so a null
                        // date shows no message until IsDateOfBirthValid runs.
                        DateOfBirthDisplay = "";
                        ErrorDateOfBirth = "";
                    }
                }
            }
        }

        public int DOBPickerSelectedNoOfTimes
        {
            get { return dOBPickerSelectedNoOfTimes; }
            set { dOBPickerSelectedNoOfTimes = value; OnPropertyChanged(nameof(DOBPickerSelectedNoOfTimes)); }
        }

        /// <summary>
        /// Each of the three date picker ids runs OnChangeDOB again, so the date error clears as
        /// soon as the last placeholder is replaced.
        /// </summary>
        public string SelectedMonthId
        {
            get { return selectedMonthId; }
            set { selectedMonthId = value; OnPropertyChanged(nameof(SelectedMonthId)); OnChangeDOB(); }
        }

        public string SelectedDayId
        {
            get { return selectedDayId; }
            set { selectedDayId = value; OnPropertyChanged(nameof(SelectedDayId)); OnChangeDOB(); }
        }

        public string SelectedYearId
        {
            get { return selectedYearId; }
            set { selectedYearId = value; OnPropertyChanged(nameof(SelectedYearId)); OnChangeDOB(); }
        }

        public string SelectedGenderId
        {
            get { return selectedGenderId; }
            set {
                selectedGenderId = value;
                OnPropertyChanged(nameof(SelectedGenderId));
                // Any id other than "-1" clears the gender error; the value is not checked against
                // the Genders list.
                if (selectedGenderId != "-1")
                {
                    ErrorGender = "";
                }
            }
        }
        public string Email
        {
            get
            {
                return email;
            }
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
                OnPropertyChanged(nameof(Email));
            }
        }

        public string PhoneNo
        {
            get { return phoneNo; }
            set { phoneNo = value; OnPropertyChanged(nameof(PhoneNo)); }
        }

        public string FullName
        {
            get { return fullName; }
            set { fullName = value; OnPropertyChanged(nameof(FullName)); }
        }

        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; OnPropertyChanged(nameof(FirstName)); }
        }

        public string LastName
        {
            get { return lastName; }
            set { lastName = value; OnPropertyChanged(nameof(LastName)); }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; OnPropertyChanged(nameof(ErrorMessage)); }
        }
        public string ErrorFacebookLogin
        {
            get { return errorFacebookLogin; }
            set { errorFacebookLogin = value; OnPropertyChanged(nameof(ErrorFacebookLogin)); }
        }

        public string ErrorEmail
        {
            get { return errorEmail; }
            set { errorEmail = value; OnPropertyChanged(nameof(ErrorEmail)); }
        }
        public string ErrorEmailAvailability
        {
            get { return errorEmailAvailability; }
            set { errorEmailAvailability = value; OnPropertyChanged(nameof(ErrorEmailAvailability)); }
        }
        public string ErrorEmailText
        {
            get { return errorEmailText; }
            set { errorEmailText = value; OnPropertyChanged(nameof(ErrorEmailText)); }
        }

        public string ErrorPassword
        {
            get { return errorPassword; }
            set { errorPassword = value; OnPropertyChanged(nameof(ErrorPassword)); }
        }

        public string ErrorPasswordText
        {
            get { return errorPasswordText; }
            set { errorPasswordText = value; OnPropertyChanged(nameof(ErrorPasswordText)); }
        }

        public string ErrorPhoneNo
        {
            get { return errorPhoneNo; }
            set { errorPhoneNo = value; OnPropertyChanged(nameof(ErrorPhoneNo)); }
        }

        public string ErrorFullName
        {
            get { return errorFullName; }
            set { errorFullName = value; OnPropertyChanged(nameof(ErrorFullName)); }
        }

        public string ErrorFirstName
        {
            get { return errorFirstName; }
            set { errorFirstName = value; OnPropertyChanged(nameof(ErrorFirstName)); }
        }

        public string ErrorLastName
        {
            get { return errorLastName; }
            set { errorLastName = value; OnPropertyChanged(nameof(ErrorLastName)); }
        }

        public string ErrorDateOfBirth
        {
            get { return errorDateOfBirth; }
            set { errorDateOfBirth = value; OnPropertyChanged(nameof(ErrorDateOfBirth)); }
        }

        public string ErrorGender
        {
            get { return errorGender; }
            set { errorGender = value; OnPropertyChanged(nameof(ErrorGender)); }
        }
        public bool IsEmailOTPSent
        {
            get { return isEmailOTPSent; }
            set { isEmailOTPSent = value; OnPropertyChanged(nameof(IsEmailOTPSent)); }
        }
        
        #endregion

        #region Event Handler
        /// <summary>
        /// OnBackButtonClicked and OnEmailOTPSent are invoked without a null check, so the page
        /// must subscribe before they can fire; HideCountriesPanelEvent is checked for null before
        /// each use.
        /// </summary>
        public event Action OnBackButtonClicked;
        public event Action HideCountriesPanelEvent;
        public event Action OnEmailOTPSent;

        #endregion

        #region Public Properties

        /// <summary>
        /// While true, the DateOfBirth setter skips updating the display and the date error.
        /// </summary>
        private bool initializingDOBPickerOnPageLoad;
        private bool isCountryCodesPanelVisible;

        public bool InitializingDOBPickerOnPageLoad
        {
            get { return initializingDOBPickerOnPageLoad; }
            set { initializingDOBPickerOnPageLoad = value; OnPropertyChanged(nameof(InitializingDOBPickerOnPageLoad)); }
        }

        public bool IsCountryCodesPanelVisible
        {
            get { return isCountryCodesPanelVisible; }
            set { isCountryCodesPanelVisible = value; OnPropertyChanged(nameof(IsCountryCodesPanelVisible)); }
        }

        /// <summary>
        /// The member being signed up. ExecuteSendMailForVerifyingEmailCommand assigns it, and
        /// ExecuteSignUpNewCommand reads its email, its first phone and its verification flags, so
        /// it must be set with at least one phone before SignUpNewCommand runs.
        /// </summary>
        private Member catalogMember;
        private bool isShowPasswordOn;
        private bool isRunTimePlatformUWP;

        public Member CatalogMember
        {
            get { return catalogMember; }
            set { catalogMember = value; OnPropertyChanged(nameof(CatalogMember)); }
        }

        public bool IsShowPasswordOn
        {
            get { return isShowPasswordOn; }
            set
            {
                isShowPasswordOn = value;
                OnPropertyChanged(nameof(IsShowPasswordOn));
            }
        }

        public bool IsRunTimePlatformUWP { get { return isRunTimePlatformUWP; } set { isRunTimePlatformUWP = value; OnPropertyChanged(nameof(IsRunTimePlatformUWP)); } }

        #endregion

        /// <summary>
        /// Upper bound of the year picker; InitializeYears counts down one hundred years from it.
        /// </summary>
        private int tempCurrentYear = 2016;
        /// <summary>
        /// Created in the constructor and shared by the availability check, OTP sending, the older
        /// sign-up path and token generation.
        /// </summary>
        private DataService _DataService;

        /// <summary>
        /// Hides the home menu header and hamburger, shows the back icon, then loads countries on a
        /// one-shot 50 ms timer. The lambda returns false, so the timer fires once, and the load
        /// runs after the constructor has returned. Any exception during setup is caught here, so
        /// construction itself does not throw.
        /// </summary>
        public SignUpNViewModel(INavigation navigation = null) : base(navigation, null)
        {
            try
            {
                Navigation = navigation;
                Title = "Sign up";
                #region hide home menu header
                CurrentHomeMenuViewModel = new HomeMenuViewModel();

                CurrentHomeMenuViewModel.IsTopMailBoxIconVisible = false;
                CurrentHomeMenuViewModel.IsMainPageTemplateTopBarVisible = false;
                this.IsIconHamburgerVisible = false;
                this.IsIconBackVisible = true;
                this.IsHomeMenuVisible = false;
                #endregion
                ErrorFacebookLogin = "";
                _DataService = new DataService();
                Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
                {
                    LoadCountriesCommand.Execute(null);
                    return false;
                });
                
            }
            catch (Exception ex)
            {
               string mesg =  ex.Message.ToString();
            }
         }

        #region "list" region
        private HomeMenuViewModel currentHomeMenuViewModel;

        public HomeMenuViewModel CurrentHomeMenuViewModel
        {
            get { return currentHomeMenuViewModel; }
            set { currentHomeMenuViewModel = value; OnPropertyChanged(nameof(CurrentHomeMenuViewModel)); }
        }

        Command loadCountriesCommand;
        /// <summary>
        /// Created lazily on first read and then reused, so the ChangeCanExecute calls act on the
        /// same instance the view bound to.
        /// </summary>
        public Command LoadCountriesCommand
        {
            get { return loadCountriesCommand ?? (loadCountriesCommand = new Command(ExecuteLoadCountriesCommand)); }
        }
        async void ExecuteLoadCountriesCommand()
        {
            // The shared IsBusy flag makes this return at once while any command of this view
            // model is running.
            if (IsBusy)
                return;

            IsBusy = true;
            LoadCountriesCommand.ChangeCanExecute();
            try
            {
                // InitializeCountryList contains no await, so the list is fully built before
                // execution continues here.
                await InitializeCountryList();

                // The first "IN" match is the entry pinned at index 0 by InitializeCountryList.
                // Any exception from loading or selecting is caught below, and IsBusy is reset in
                // finally.
                SelectedCountry = ListCountry.FirstOrDefault(vm => vm.ISO == "IN");
                SelectedCountry.IsSelected = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                LoadCountriesCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Parses the embedded country-code XML into ListCountry. Each string-array element becomes
        /// one obCountry, and its item children are read by position: first Code, second Name,
        /// third ISO. Further items are ignored, and missing ones leave the property unset.
        /// </summary>
        async Task<bool> InitializeCountryList()
        {
            var assembly = typeof(SignUpNViewModel).GetTypeInfo().Assembly;

            XDocument x = new XDocument();
            // The resource name must match the embedded file's manifest name exactly; an unmatched
            // name gives a null stream, loading from it fails, and ExecuteLoadCountriesCommand
            // catches the exception.
            using (Stream stream = assembly.GetManifestResourceStream("BraroVan.Resources.CountryCodes.ctrycallingcodes.xml"))
            {
                x = XDocument.Load(stream);
            }

            ListCountry = new List<obCountry>();
            IEnumerable<XElement> rows = x.Descendants("string-array");

            obCountry row;
            foreach (XElement rset in rows)
            {
                row = new obCountry();

                // j counts the items within the current element, so each item's position decides
                // which property gets its text.
                int j = 0;
                IEnumerable<XElement> columns = rset.Elements("item");
                foreach (XElement col in columns)
                {
                    j += 1;
                    string cellContent;
                    cellContent = col.Value;

                    if (j == 1)
                    {
                        row.Code = cellContent;
                    }
                    else if (j == 2)
                    {
                        row.Name = cellContent;
                    }
                    else if (j == 3)
                    {
                        row.ISO = cellContent;
                    }
                }

                ListCountry.Add(row);
            }

            // A placeholder entry sits between the pinned countries and the full list; IsRealItem
            // false sets it apart from actual countries.
            obCountry dummyCountry = new obCountry();
            dummyCountry.ISO = "DUMMY";
            dummyCountry.Code = "DUMMY";
            dummyCountry.Name = "DUMMY";
            dummyCountry.IsRealItem = false;
            ListCountry.Insert(0, dummyCountry);

            // Each Insert at index 0 pushes earlier entries down, so after these four the head
            // reads IN, US, CA, GB, DUMMY, then the full list. The pinned entries are the same
            // object instances found further down, so each of those countries appears twice, and a
            // change made through one position shows in both.
            ListCountry.Insert(0, ListCountry.FirstOrDefault(vm => vm.ISO == "GB"));
            ListCountry.Insert(0, ListCountry.FirstOrDefault(vm => vm.ISO == "CA"));
            ListCountry.Insert(0, ListCountry.FirstOrDefault(vm => vm.ISO == "US"));
            ListCountry.Insert(0, ListCountry.FirstOrDefault(vm => vm.ISO == "IN"));

            // FindAll returns both positions of that shared instance; marking them selected makes
            // it the initial choice in the list.
            List<obCountry> countries = ListCountry.FindAll(vm => vm.ISO == "IN");

            foreach (obCountry c in countries)
            {
                c.IsSelected = true;
            }

            return true;
        }

        public void GoToHomePage()
        {
            App.GoToRootSolo();
        }

        
        /// <summary>
        /// Gender ids are single letters; this list has no "-1" placeholder entry, unlike the date
        /// lists.
        /// </summary>
        void InitializeGenders()
        {
            Genders = new List<Splash.Gender> {
                new Gender(){GenderName = "Male", GenderId = "M"},
                new Gender(){GenderName = "Female", GenderId = "F"},
                new Gender() { GenderName = "Not specified", GenderId = "N"}
            };
        }

        /// <summary>
        /// Index 0 is a "-1" placeholder, and ids 1 to 12 follow calendar order.
        /// </summary>
        void InitializeMonths()
        {
            Months = new List<Month> {
                new Month(){MonthName = "Month", MonthId = "-1"},
                new Month(){MonthName = "Jan", MonthId = "1"},
                new Month(){MonthName = "Feb", MonthId = "2"},
                new Month(){MonthName = "Mar", MonthId = "3"},
                new Month(){MonthName = "Apr", MonthId = "4"},
                new Month(){MonthName = "May", MonthId = "5"},
                new Month(){MonthName = "Jun", MonthId = "6"},
                new Month(){MonthName = "Jul", MonthId = "7"},
                new Month(){MonthName = "Aug", MonthId = "8"},
                new Month(){MonthName = "Sep", MonthId = "9"},
                new Month(){MonthName = "Oct", MonthId = "10"},
                new Month(){MonthName = "Nov", MonthId = "11"},
                new Month(){MonthName = "Dec", MonthId = "12"}
            };
        }

        /// <summary>
        /// After the "-1" placeholder, days 1 to 31 are listed for every month; no month-length
        /// check happens here.
        /// </summary>
        void InitializeDays()
        {
            Days = new List<Day>();
            Days.Add(new Day() { DayName = "Day", DayId = "-1" });
            for (var i = 1; i < 32; i++)
            {
                Days.Add(new Day { DayName = Convert.ToString(i), DayId = Convert.ToString(i) });
            }
        }

        /// <summary>
        /// After the "-1" placeholder, the loop runs from tempCurrentYear downward while i is above
        /// tempCurrentYear - 100, giving exactly one hundred entries in descending order: a start
        /// value N yields N, N-1, and so on down to N-99.
        /// </summary>
        void InitializeYears()
        {
            Years = new List<Year>();
            Years.Add(new Year() { YearName = "Year", YearId = "-1" });
            for (var i = tempCurrentYear; i > tempCurrentYear - 100; i--)
            {
                Years.Add(new Year() { YearName = Convert.ToString(i), YearId = Convert.ToString(i) });
            }

        }

        /// <summary>
        /// Command&lt;Member&gt; passes the command parameter to ExecuteSignUpCommand as the member
        /// to register.
        /// </summary>
        [Obsolete("Deprecated 26122019")]
        Command signUpCommand;
        [Obsolete("Deprecated 26122019")]
        public Command SignUpCommand
        {
            get { return signUpCommand ?? (signUpCommand = new Command<Member>(ExecuteSignUpCommand)); }
        }

        /// <summary>
        /// Registers the member through AddMe. On a positive Id, it copies the details into
        /// App.member, fetches a token by email, records a login and stores the token locally
        /// before going home. A null Id means the server refused the member, and SignUpError picks
        /// the message.
        /// </summary>
        [Obsolete("Deprecated 26122019")]
        async void ExecuteSignUpCommand(Member _member)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            SignUpCommand.ChangeCanExecute();
            try
            {

                Member retmember = await _DataService.AddMe(_member);
                if (retmember.Id != null)
                {
                    // The Id string must parse as a number above zero for the account to count as
                    // created.
                    if (Convert.ToInt64(retmember.Id) > 0)
                    {
                        App.member.Id = retmember.Id;
                        App.member.FirstName = _member.FirstName;
                        App.member.LastName = _member.LastName;
                        // Without a screen name, the first and last names joined by one space
                        // stand in: FirstName "A" and LastName "B" give "A B".
                        if (_member.ScreenName != null && _member.ScreenName != "")
                        {
                            App.member.ScreenName = _member.ScreenName;
                        }
                        else
                        {
                            App.member.ScreenName = _member.FirstName + " " + _member.LastName;
                        }

                        App.member.EmailAddress = _member.EmailAddress;
                        App.member.UserType = "1";

                        var newToken = await GenerateAccessTokenFromEmail(_member.EmailAddress);

                        // Without a token the method stops here; finally still clears IsBusy, but
                        // App.member has already been updated.
                        if (newToken == null)
                        {
                            return;
                        }

                        // The login row is updated in place when one exists for this user,
                        // otherwise a new row is added; both paths stamp LoginOn with UtcNow and
                        // clear LogoutOn.
                        Login login = await App.MyLocalDatabase.GetLoginOfSpecificUser(Convert.ToInt64(App.member.Id));
                        if (login != null)
                        {
                            login.LoginOn = DateTime.UtcNow; login.LogoutOn = null;
                            await App.MyLocalDatabase.UpdateLogin(login);
                        }
                        else
                        {
                            Login newlogin = new Login();
                            newlogin.UserId = Convert.ToInt64(retmember.Id);
                            newlogin.LoginOn = DateTime.UtcNow;
                            newlogin.LogoutOn = null;

                            await App.MyLocalDatabase.AddLogin(newlogin);
                        }

                        AccessToken existingAccessToken = await App.MyLocalDatabase.GetAccessTokenOfSpecificUser(Convert.ToInt64(App.member.Id));

                        // The update builds a fresh AccessToken that carries the stored row's Id
                        // and UserId, so it targets that row rather than adding a second one.
                        if (existingAccessToken != null)
                        {
                            AccessToken updateAccessToken = new AccessToken();
                            updateAccessToken.UserId = existingAccessToken.UserId;
                            updateAccessToken.Id = existingAccessToken.Id;
                            updateAccessToken.Access_Token = newToken.AccessToken;
                            updateAccessToken.AccessTokenId = Convert.ToInt64(newToken.Id);
                            await App.MyLocalDatabase.UpdateAccessToken(updateAccessToken);
                        }
                        else
                        {
                            AccessToken newAccessToken = new AccessToken();
                            newAccessToken.UserId = Convert.ToInt64(App.member.Id);
                            newAccessToken.Access_Token = newToken.AccessToken;
                            newAccessToken.AccessTokenId = Convert.ToInt64(newToken.Id);
                            await App.MyLocalDatabase.AddAccessToken(newAccessToken);
                        }

                        clsMessengerInfo objMessengerInfo = new clsMessengerInfo();
                        await objMessengerInfo.DoRequiredProcessingAfterSignUp();

                        this.GoToHomePage();
                    }
                }
                else
                {
                    // Only email and screen-name conflicts produce a message; any other
                    // SignUpError leaves ErrorMessage unchanged.
                    if (retmember.SignUpError == SignUpError.EmailAddress)
                    {
                        ErrorMessage = "This email is not available.";
                    }
                    else if (retmember.SignUpError == SignUpError.ScreenName)
                    {
                        ErrorMessage = "This screen name is not available.";
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                signUpCommand.ChangeCanExecute();
            }
        }

        Command signUpNewCommand;
        public Command SignUpNewCommand
        {
            get { return signUpNewCommand ?? (signUpNewCommand = new Command(ExecuteSignUpNewCommand)); }
        }

        /// <summary>
        /// Runs the submission in stages, any of which can stop it: field validation, email
        /// verification, phone verification for +91 numbers, then the save through SignUpFunctions.
        /// A return inside try still reaches finally, so IsBusy is reset on every path. After a
        /// verification page reports success, OnValueReceivedFromPushedPage sets the matching flag
        /// and runs this command again, and the flag lets it past that stage.
        /// </summary>
        async void ExecuteSignUpNewCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            SignUpNewCommand.ChangeCanExecute();
            SignUpFunctions objSignUpFunctions = new SignUpFunctions();
            try
            {
                if (await IsErrorExistsInFormFields(CatalogMember))
                {
                    return;
                }
                VerifiedEmail ve;
                // An address already in App.VerifiedEmailsList, matched as an exact case-sensitive
                // string, is marked verified without showing the verification page again.
                if (App.VerifiedEmailsList != null && App.VerifiedEmailsList.Count > 0)
                {
                    ve = App.VerifiedEmailsList.FirstOrDefault(vm => vm.EmailAddress == CatalogMember.EmailAddress);
                    if (ve != null)
                    {
                        CatalogMember.IsEmailVerified = true;
                    }
                }
                // RedirectToVerifyEmailPage is async void and is not awaited, so this command
                // returns and IsBusy clears while the page is still being pushed.
                if (!CatalogMember.IsEmailVerified)
                {
                    RedirectToVerifyEmailPage();
                    return;
                }

                OTPPhone verifedPhone;
                if (App.VerifiedPhonesList != null && App.VerifiedPhonesList.Count > 0)
                {
                    // The match uses both the country code and the number without its code from
                    // Phones[0], so the member must have at least one phone.
                    verifedPhone = App.VerifiedPhonesList.FirstOrDefault(vm => vm.CountryCode == CatalogMember.Phones[0].Country.Code && vm.PhoneNoWoC == CatalogMember.Phones[0].PhoneNoWoC);
                    if (verifedPhone != null)
                    {
                        CatalogMember.Phones[0].IsVerified = true;
                    }
                }
                // Only +91 numbers require verification; numbers with any other code go straight
                // to the save.
                if (!CatalogMember.Phones[0].IsVerified && CatalogMember.Phones[0].Country.Code == "+91")
                {
                    RedirectToVerifyMobilePage();
                    return;
                }

                bool IsMemberSaved;
                IsMemberSaved = await objSignUpFunctions.ExecuteSignUp(CatalogMember);

                // When the save reports failure, the user stays on this page and nothing further
                // runs.
                if (IsMemberSaved == false)
                {
                    return;
                }
                clsUserOnlineStatus objUserStatus = new clsUserOnlineStatus();
                // Uses App.member.Id as left by the save, parsed to long.
                objUserStatus.ManageUserMsngrMappingAndSyncOnlineStatus(Convert.ToInt64(App.member.Id), OnlineByMsngr.Calvefen);

                App.GoToRootSolo();
            }
            catch (Exception)
            {
                // Any exception in the stages above ends here with one generic message.
                ErrorMessage = "Sign up could not be completed. Please try again.";
            }
            finally
            {
                IsBusy = false;
                SignUpNewCommand.ChangeCanExecute();
            }
        }

        Command onCountrySelectedCommand;

        public Command OnCountrySelectedCommand
        {
            get { return onCountrySelectedCommand ?? (onCountrySelectedCommand = new Command<obCountry>(ExecuteOnCountrySelectedCommand)); }
        }

        /// <summary>
        /// Selection is matched by ISO, so every list position holding that country is marked and
        /// all others are cleared. The panel is hidden before SelectedCountry changes.
        /// </summary>
        async void ExecuteOnCountrySelectedCommand(obCountry _obCountry)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            OnCountrySelectedCommand.ChangeCanExecute();
            try
            {
                foreach (obCountry c in ListCountry)
                {
                    if (c.ISO == _obCountry.ISO)
                    {
                        c.IsSelected = true;
                    }
                    else
                    {
                        c.IsSelected = false;
                    }
                }

                // Setting the flag on the passed object as well covers a country object that is
                // not in ListCountry.
                _obCountry.IsSelected = true;
                HideCountriesPanelEvent?.Invoke();

                SelectedCountry = _obCountry;
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                OnCountrySelectedCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Asks the server whether Email is free. Success sets ErrorEmailAvailability to null; a
        /// taken address sets it along with ErrorEmailText and ErrorEmail. When the call throws,
        /// only the text fields change and ErrorEmailAvailability keeps the "" set at entry, so
        /// IsErrorExistsInFormFields does not block on it.
        /// </summary>
        public async Task<bool> IsEmailAvailable()
        {
            ErrorEmailAvailability = "";
            try
            {
                if (!await _DataService.IsEmailAvailable(Email))
                {
                    ErrorEmailAvailability = "This email address is not available.";
                    ErrorEmailText = "This email is not available";
                    ErrorEmail = ErrorEmailAvailability;
                    return false;
                }
                
                ErrorEmailAvailability = null;
                ErrorEmailText = "";
                return true;
            }
            catch (Exception)
            {
                ErrorEmailText = "Unable to check email availability. Please try again.";
                ErrorEmail = ErrorEmailText;
                return false;
            }
        }

        /// <summary>
        /// Returns true when the email is missing and does no format check. The two branches leave
        /// ErrorEmail as "" and null respectively, following the convention described on the class.
        /// </summary>
        public bool IsEmailNull()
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
        /// Checks presence first, then the format through gnFunctions.IsValidEmail; only a format
        /// failure writes a visible message. Because the Email setter trims, "  " arrives here as
        /// "" and takes the first branch.
        /// </summary>
        public bool IsEmailValid()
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

            gnFunctions fun = new gnFunctions();
            bool validEmail = fun.IsValidEmail(Email);
            if (!validEmail)
            {
                ErrorEmail = "Invalid Email address.";
                ErrorEmailText = "Invalid email address.";
                return false;
            }
            
            return true;
        }
        /// <summary>
        /// Takes the password as an argument rather than from a property. Null and "" both give
        /// "This is required.", and a space anywhere rejects the password before TestPassword
        /// checks length and content and sets its own messages. Only the space character is tested
        /// here; tabs and other whitespace go on to TestPassword.
        /// </summary>
        public async Task<bool> IsPasswordValid(string _password)
        {
            if (_password == null)
            {
                ErrorPassword = "This is required.";
                return false;
            }

            if (_password == "")
            {
                ErrorPassword = "This is required.";
                return false;
            }

            if (_password.Contains(" "))
            {
                ErrorPassword = "Spaces are not allowed in password.";
                ErrorPasswordText = "Not a valid password";
                return false;
            }

            var isValid = TestPassword(_password);
            if (isValid == false)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Blank numbers leave ErrorPhoneNo as "" or null, following the class convention. A number
        /// that parses as long is rewritten in canonical form, which drops leading zeros and a
        /// leading plus sign: "09876543210" becomes "9876543210". For +91 the result must then be
        /// exactly ten characters; other country codes accept any non-blank text, digits or not.
        /// </summary>
        public bool IsPhoneNoValid()
        {
            if (string.IsNullOrEmpty(PhoneNo) || PhoneNo == "")
            {
                ErrorPhoneNo = "";
                return false;
            }

            if (!string.IsNullOrEmpty(PhoneNo) && PhoneNo.Trim() == "")
            {
                ErrorPhoneNo = null;
                return false;
            }
            long phone = 0;
            if (long.TryParse(PhoneNo, out phone))
            {
                // Assigning through the property raises PropertyChanged, so the bound entry shows
                // the normalised number.
                PhoneNo = Convert.ToString(phone);
            }

            // Lengths are counted after normalisation: for +91, 9 characters fails as too short,
            // 11 fails as too long, and 10 passes.
            if (!string.IsNullOrEmpty(PhoneNo) && PhoneNo.Length < 10 && SelectedCountry.Code == "+91")
            {
                ErrorPhoneNo = "Number not valid";
                return false;
            }

            if (!string.IsNullOrEmpty(PhoneNo) && PhoneNo.Length > 10 && SelectedCountry.Code == "+91")
            {
                ErrorPhoneNo = "Number not valid";
                return false;
            }

            return true;
        }
        /// <summary>
        /// Only presence is checked; any non-blank text passes.
        /// </summary>
        public bool IsFirstNameValid()
        {
            if (string.IsNullOrEmpty(FirstName) || FirstName == "")
            {
                ErrorFirstName = "";
                return false;
            }
            if (!string.IsNullOrEmpty(FirstName) && FirstName.Trim() == "")
            {
                ErrorFirstName = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same rule as IsFirstNameValid, applied to LastName.
        /// </summary>
        public bool IsLastNameValid()
        {
            if (string.IsNullOrEmpty(LastName) || LastName == "")
            {
                ErrorLastName = "";
                return false;
            }
            if (!string.IsNullOrEmpty(LastName) && LastName.Trim() == "")
            {
                ErrorLastName = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only null is rejected; neither the date's value nor the day, month and year picker ids
        /// are checked.
        /// </summary>
        public bool IsDateOfBirthValid()
        {
            if (DateOfBirth == null)
            {
                ErrorDateOfBirth = "This information is required";
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks SelectedGender, not SelectedGenderId, so an id set without a Gender object still
        /// fails here.
        /// </summary>
        public bool IsGenderValid()
        {
            if (SelectedGender == null)
            {
                ErrorGender = "This information is required";
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs every check without stopping at the first failure, so all field errors are set in
        /// one pass, and returns true if any check failed. Email, phone and full name come from
        /// this view model's properties, while the password comes from _member. An empty error left
        /// by a validator becomes "This is required"; a null one stays null. Date of birth, gender
        /// and the separate first and last names are not checked here.
        /// </summary>
        public async Task<bool> IsErrorExistsInFormFields(Member _member)
        {
            bool errorexists = false;
            if (!IsEmailValid())
            {
                if (ErrorEmail == "")
                {
                    ErrorEmail = "This is required";
                }
                errorexists = true;
            }
            else if (ErrorEmailAvailability != null && ErrorEmailAvailability != "")
            {
                ErrorEmail = "This email address is not available";
                errorexists = true;
            }

            if (!await IsPasswordValid(_member.Password))
            {
                if (ErrorPassword == "")
                {
                    ErrorPassword = "This is required";
                }
                errorexists = true;
            }
    
            if (!IsPhoneNoValid())
            {
                if (ErrorPhoneNo == "")
                {
                    ErrorPhoneNo = "This is required";
                }
                errorexists = true;
            }

            // FullName has no separate validator; null, empty and whitespace-only values all count
            // as missing.
            if (FullName == "" || FullName == null)
            {
                ErrorFullName = "This is required";
                errorexists = true;
            }

            if (!string.IsNullOrEmpty(FullName) && FullName.Trim() == "")
            {
                ErrorFullName = "This is required";
                errorexists = true;
            }

            return errorexists;
        }
        /// <summary>
        /// Turns an empty stored id into null, so callers test a single case.
        /// </summary>
        public async Task<string> GetMessengerIdFromLocalDB()
        {
            string msngrId;
            msngrId = await App.MyLocalDatabase.ReadMessengerIdAsString();
            if (msngrId == null || msngrId == "")
                return null;
            else
                return msngrId;
        }
        public async Task<bool> InsertMessengerInfoInLocalDB(obMessenger obMessengerInput)
        {
            return await App.MyLocalDatabase.AddMessengerInfo(obMessengerInput);
        }
        /// <summary>
        /// Requests a token for the address. A response lacking either Id or AccessToken is
        /// reported as null, so callers need only one check.
        /// </summary>
        async Task<Token> GenerateAccessTokenFromEmail(string email)
        {
            Token m_Token = new Token();
            m_Token.EmailAddress = email;

            m_Token = await _DataService.GenerateAccessTokenAsync(m_Token);
            if (m_Token.Id == null || m_Token.AccessToken == null)
            {
                return null;
            }
            return m_Token;
        }

        /// <summary>
        /// Clears a shown date-of-birth error once all three pickers hold real ids. With day "12",
        /// month "-1" and year "-1" the error stays; choosing a month and a year then clears it. It
        /// never sets an error, and it does nothing while the error is already "".
        /// </summary>
        void OnChangeDOB()
        {

            if (ErrorDateOfBirth != "")
            {
                if (SelectedDayId != "-1" && SelectedMonthId != "-1" && SelectedYearId != "-1")
                {
                    ErrorDateOfBirth = "";
                }
            }

        }

        /// <summary>
        /// ASCII-only test: accented letters return false, unlike char.IsLetter, which TestPassword
        /// uses.
        /// </summary>
        private static bool IsLetter(char c)
        {
            return ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'));
        }

        /// <summary>
        /// ASCII digits '0' to '9' only.
        /// </summary>
        private static bool IsDigit(char c)
        {
            return (c >= '0' && c <= '9');
        }

        /// <summary>
        /// True for printable ASCII from '!' (33) to '~' (126) that is neither a digit nor a
        /// letter, such as '#' or '_'. Space (32) and 127 fall outside the strict bounds.
        /// </summary>
        private static bool IsSymbol(char c)
        {
            return (c > ' ' && c < 127 && !IsDigit(c) && !IsLetter(c));
        }

        /// <summary>
        /// Checks length first, 6 to 20 characters inclusive by default, then the content counts.
        /// Each failure writes a short and a long message and returns at once, so only the first
        /// problem is reported. "abc12" fails on length, "abcdef" fails on the digit count, and
        /// "abc123" passes.
        /// </summary>
        private bool TestPassword(string passwordText, int minimumLength = 6,
                        int maximumLength = 20,
                        int minimumLetters = 1,
                        int minimumNumbers = 1,
                        int minimumSpecialCharacters = 1)
        {
            int countLetter = 0;
            int countDigit = 0;
            int countSymbol = 0;

            if (passwordText.Length < minimumLength)
            {
                ErrorPassword = "Min " + minimumLength + " characters required";
                ErrorPasswordText = "Password should be min " + minimumLength + " characters.";
                return false;
            }

            if (passwordText.Length > maximumLength)
            {
                ErrorPassword = "Max characters allowed: " + maximumLength;
                ErrorPasswordText = "Password can have max " + maximumLength + " characters.";
                return false;
            }

            foreach (char c in passwordText)
            {
                // char.IsLetter and char.IsDigit are Unicode-aware, so accented letters and
                // non-ASCII digits count here.
                if (char.IsLetter(c))
                {
                    countLetter += 1;
                }
                if (char.IsDigit(c))
                {
                    countDigit += 1;
                }
                // The three conditions exclude '0'-'9', 'A'-'Z' and 'a'-'z' in turn, so
                // countSymbol tallies every other character, including non-ASCII ones.
                if ((c <= '/' || c >= ':') && (c <= '@' || c >= '[') && (c <= '`' || c >= '{'))
                {
                    countSymbol += 1;
                }
            }

            if (countLetter < minimumLetters)
            {
                ErrorPassword = "Password should contain Alphabet character";
                ErrorPasswordText = "Password Should contain Alphabet character(s)";
                return false;
            }

            if (countDigit < minimumNumbers)
            {
                ErrorPassword = "Password should contain number";
                ErrorPasswordText = "Password should contain number(s)";
                return false;
            }

            return true;
        }

        #region CloseCountryListCommand
        Command closeCountryListCommand;
        public Command CloseCountryListCommand
        {
            get { return closeCountryListCommand ?? (closeCountryListCommand = new Command(ExecuteCloseCountryListCommand)); }
        }

        /// <summary>
        /// Only raises HideCountriesPanelEvent; the selected country is left unchanged.
        /// </summary>
        async void ExecuteCloseCountryListCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            CloseCountryListCommand.ChangeCanExecute();
            try
            {
                if (HideCountriesPanelEvent != null)
                {
                    HideCountriesPanelEvent();
                }
                
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                CloseCountryListCommand.ChangeCanExecute();
            }
        }

        #endregion

        /// <summary>
        /// Checks availability first on every call, which refreshes the email error fields. An
        /// address already in App.VerifiedEmailsList or App.EmailsWhereOTPIsSent skips sending and
        /// goes straight to the OnEmailOTPSent callback. Otherwise a code is sent only when the
        /// address is available, and success records the address so a repeat tap does not send
        /// again. Unlike the command methods, it calls no ChangeCanExecute.
        /// </summary>
        public async void ExecuteSendMailForVerifyingEmailCommand(Member _member)
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                bool isEmailAvailable = await IsEmailAvailable();

                bool isEmailAlreadyVerified = false;
                if (App.VerifiedEmailsList != null && App.VerifiedEmailsList.Count > 0)
                {
                    var ve = App.VerifiedEmailsList.FirstOrDefault(vm => vm.EmailAddress == Email);
                    if (ve != null)
                    {
                        isEmailAlreadyVerified = true;
                        // Both shortcut paths set IsEmailOTPSent and CatalogMember exactly as a
                        // real send does, so the caller sees the same state as after a send.
                        IsEmailOTPSent = true;
                        CatalogMember = _member;
                        OnEmailOTPSent();
                        return;
                    }
                }
                if (App.EmailsWhereOTPIsSent != null && App.EmailsWhereOTPIsSent.Contains(Email))
                {
                    IsEmailOTPSent = true;
                    CatalogMember = _member;
                    OnEmailOTPSent();
                    return;
                }

                // An unavailable address leaves IsEmailOTPSent unchanged and raises no callback;
                // the error fields set by IsEmailAvailable carry the reason.
                if (isEmailAvailable && !isEmailAlreadyVerified)
                {
                    obOTP _obOTP = new obOTP(); ;
                    _obOTP.UserId = "";
                    _obOTP.OTPCommMode = OTPCommMode.Email;
                    _obOTP.EmailAddress = Email;
                    _obOTP.ResendCount = 1;
                    _obOTP.SiteId = App.SiteId;

                    GenObj OTPResult = new GenObj();
                    OTPResult = await _DataService.SendOTP(_obOTP);
                    if (OTPResult.ReturnStatus == ReturnStatus.Successful)
                    {
                        IsEmailOTPSent = true;
                        CatalogMember = _member;

                        if (App.EmailsWhereOTPIsSent == null)
                        {
                            App.EmailsWhereOTPIsSent = new List<string>();
                        }
                        // The address is added only when absent, so repeated sends do not
                        // duplicate the entry.
                        if (!App.EmailsWhereOTPIsSent.Contains(CatalogMember.EmailAddress))
                        {
                            App.EmailsWhereOTPIsSent.Add(CatalogMember.EmailAddress);
                        }

                        OnEmailOTPSent();
                        return;
                    }
                    else
                    {
                        // A send that does not succeed clears the flag but sets no message.
                        IsEmailOTPSent = false;
                    }
                }
            }
            catch (Exception)
            {
                ErrorMessage = "Verification code could not be sent. Please try again.";
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Pushes the email verification page onto whichever stack is current: the Detail of a
        /// MasterDetailPage root, which is cast to RootPage, or a CRMNavigationPage root. Any other
        /// main page gets no navigation. The new view model receives CatalogMember and this view
        /// model.
        /// </summary>
        public async void RedirectToVerifyEmailPage()
        {
            if (Application.Current.MainPage is MasterDetailPage)
            {
                await ((RootPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new VerifyEmailPage
                {
                    BindingContext = new VerifyEmailViewModel(CatalogMember, this)
                    {
                        Navigation = this.Navigation
                    }
                });
            }
            else if (Application.Current.MainPage is CRMNavigationPage)
            {
                CRMNavigationPage CurrCRMNavigationPage = (CRMNavigationPage)Application.Current.MainPage;
                await CurrCRMNavigationPage.Navigation.PushAsync(new VerifyEmailPage
                {
                    BindingContext = new VerifyEmailViewModel(CatalogMember, this)
                    {
                        Navigation = this.Navigation
                    }
                });
            }
        }
        /// <summary>
        /// Uses the same navigation choice as RedirectToVerifyEmailPage, for phone verification;
        /// OnValueReceivedFromPushedPage handles a PhoneOb result.
        /// </summary>
        public async void RedirectToVerifyMobilePage()
        {
            if (Application.Current.MainPage is MasterDetailPage)
            {
                await ((RootPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new VerifyMobilePage
                {
                    BindingContext = new VerifyMobileViewModel(CatalogMember, this)
                    {
                        Navigation = this.Navigation
                    }
                });
            }
            else if (Application.Current.MainPage is CRMNavigationPage)
            {
                CRMNavigationPage CurrCRMNavigationPage = (CRMNavigationPage)Application.Current.MainPage;
                await CurrCRMNavigationPage.Navigation.PushAsync(new VerifyMobilePage
                {
                    BindingContext = new VerifyMobileViewModel(CatalogMember, this)
                    {
                        Navigation = this.Navigation
                    }
                });
            }
        }
        /// <summary>
        /// Opens the country list modally inside its own CRMNavigationPage, seeded with the current
        /// selection; OnValueReceivedFromPushedPage applies an obCountry result.
        /// </summary>
        public async void RedirectToCountryListPage()
        {
            Page CurrMainPage = Application.Current.MainPage;
            await CurrMainPage.Navigation.PushModalAsync(new CRMNavigationPage(new CountryCodesListPage
            {
                BindingContext = new CountryCodesListViewModel(SelectedCountry, this)
                {
                    Navigation = this.Navigation
                }
            }));
        }

        /// <summary>
        /// OnBackButtonClicked is called without a null check; with no subscriber, the exception is
        /// caught and the back press does nothing.
        /// </summary>
        public override async void ExecuteOnBackButtonClickCommand(object parameter)
        {

            if (IsBusy)
                return;

            IsBusy = true;
            OnBackButtonClickCommand.ChangeCanExecute();
            try
            {
                OnBackButtonClicked();
            }
            catch (Exception ex)
            {
                string mesg = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
                OnBackButtonClickCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Applies a result sent back from a pushed page. A country replaces the selection. A
        /// verified email or phone sets the matching flag on CatalogMember and runs
        /// SignUpNewCommand again through a one-shot 50 ms timer, so the submission continues past
        /// the stage that stopped it. Unverified results and other types change nothing.
        /// </summary>
        public override async void OnValueReceivedFromPushedPage(object inObj)
        {
            bool RedirectToFacebook = false;
            
            if (inObj is obCountry)
            {
                SelectedCountry = (obCountry)inObj;
            }
            else if (inObj is obEmail)
            {
                if (((obEmail)inObj).IsVerified == true)
                {
                    RedirectToFacebook = true;
                    CatalogMember.IsEmailVerified = true;
                }
            }
            else if (inObj is PhoneOb)
            {
                if (((PhoneOb)inObj).IsVerified == true)
                {
                    RedirectToFacebook = true;
                    CatalogMember.Phones[0].IsVerified = true;
                }
            }

            // The RedirectToFacebook flag only decides whether SignUpNewCommand is run again; the
            // timer's false return stops it after one tick.
            if(RedirectToFacebook == true)
            {
                Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
                {
                    SignUpNewCommand.Execute(null);
                    return false;
                });
            }


        }


        #endregion

        #region "Facebook"
        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set { _isLoggedIn = value; OnPropertyChanged(nameof(IsLoggedIn)); }
        }
        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged(nameof(Message)); }
        }
        public FacebookUser FacebookUser
        {
            get { return _facebookUser; }
            set { _facebookUser = value; OnPropertyChanged(nameof(FacebookUser)); }
        }
        public Command FacebookLoginCommand { get; protected set; }
        public Command FacebookLogoutCommand { get; protected set; }


        /// <summary>
        /// Pushes a FacebookProfilePage on this view model's Navigation, so Navigation must be set;
        /// a failure to push is caught.
        /// </summary>
        Command connectWithFacebookCommand;
        public Command ConnectWithFacebookCommand
        {
            get { return connectWithFacebookCommand ?? (connectWithFacebookCommand = new Command(ExecuteConnectWithFacebookCommand)); }
        }

        async void ExecuteConnectWithFacebookCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;
            ConnectWithFacebookCommand.ChangeCanExecute();
            try
            {
                await Navigation.PushAsync(new FacebookProfilePage {
                    BindingContext = new FacebookProfileViewModel(Navigation)
                    {
                        Navigation = this.Navigation
                    }
                });
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                ConnectWithFacebookCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Logs out first so each attempt starts signed out, then starts the login with a
        /// completion callback. With no _facebookService, the null-conditional calls do nothing and
        /// IsLoggedIn is left false.
        /// </summary>
        private void FacebookLogin()
        {
            ErrorFacebookLogin = "";
            FacebookLogout();
            _facebookService?.Login((facebookUser, exception) =>
            {
                OnFacebookLoginCompleted(facebookUser, exception);

            });
        }
        private void FacebookLogout()
        {
            _facebookService?.Logout();
            IsLoggedIn = false;
        }

        IFacebookService _facebookService;
        FacebookUser _facebookUser;
        string _message;
        bool _isLoggedIn;

        /// <summary>
        /// A non-null exception leaves everything unchanged. A profile without an email sets the
        /// error but still marks IsLoggedIn, and no account is created; with an email,
        /// InsertUserInfo registers the account.
        /// </summary>
        private async void OnFacebookLoginCompleted(FacebookUser facebookUser, Exception exception)
        {
            if (exception == null)
            {
                FacebookUser = facebookUser;
                if (FacebookUser.Email == null || FacebookUser.Email == "")
                {
                    ErrorFacebookLogin = "Error connecting via Facebook. Email not received.";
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
        /// Registers the Facebook user and signs them in locally. AddMe success means a new
        /// account, while Unsuccessful with an EmailAddress error is treated as an existing account
        /// whose Id, UserType and screen name are reused; any other result shows an error. A login
        /// row and an access token, new or refreshed, are then stored, and finally navigates home
        /// only when the token step completes.
        /// </summary>
        async Task InsertUserInfo()
        {
            bool IsProcessCompleted = false;
            try
            {
                IsBusy = true;
                // This local DataService hides the _DataService field for the rest of the method.
                DataService _DataService = new DataService();

                Member _member = new Member();
                _member.FirstName = FacebookUser.FirstName;
                _member.LastName = FacebookUser.LastName;
                _member.FBUserId = FacebookUser.Id;
                // An empty gender string is stored as null.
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

                _member.SignUpMode = SignUpMode.FacebookAccountUsed;
                _member.SignUpSocialSite = SignUpSocialSite.Facebook;
                _member.MessengerId = AppObject.MessengerId;


                Member x = await _DataService.AddMe(_member);
                bool retValue = false;
                if (x.ReturnStatus == ReturnStatus.Successful)
                {
                    // The screen name is the first name plus, when LastName is not "", a space and
                    // the last name: FirstName "A" and LastName "B" give "A B".
                    _member.ScreenName = _member.FirstName;
                    if (_member.LastName != "")
                    {
                        _member.ScreenName += " " + _member.LastName;
                    }
                    _member.Id = x.Id;
                    _member.UserType = x.UserType;
                    retValue = true;
                }
                else if (x.ReturnStatus == ReturnStatus.Unsuccessful)
                {
                    // An EmailAddress conflict is treated as sign-in to the existing account,
                    // using the returned Id and UserType.
                    if (x.SignUpError == SignUpError.EmailAddress)
                    {
                        if (x.ScreenName != null && x.ScreenName != "")
                        {
                            _member.ScreenName = x.ScreenName;
                        }
                        else
                        {
                            _member.ScreenName = _member.FirstName;
                            if (_member.LastName != "")
                            {
                                _member.ScreenName += " " + _member.LastName;
                            }
                        }
                        _member.Id = x.Id;
                        _member.UserType = x.UserType;
                        retValue = true;
                    }
                }

                Login login = new Login();
                if (retValue)
                {
                    // After this, App.member and AppObject.member refer to the same object.
                    App.member = _member;
                    AppObject.member = App.member;
                    
                    login = await GetLoginOfSpecificUserFromLocalDB(App.member.Id);
                    if (login != null)
                    {
                        login.LoginOn = DateTime.UtcNow; login.LogoutOn = null;
                        await UpdateLoginInLocalDB(login);
                    }
                    else
                    {
                        await InsertLoginInLocalDB(App.member.Id);
                    }
                }
                else
                {
                    ErrorFacebookLogin = "Error connecting via Facebook.";
                    return;
                }

                // Looks up the newest stored token for this user. If there is none, a first token
                // is requested by email; otherwise the stored token is sent for renewal.
                var existingAccessToken = await App.MyLocalDatabase.ReadMostRecentAccessToken(Convert.ToInt64(App.member.Id));
                if (existingAccessToken == null)
                {
                    Token m_Token = new Token();
                    m_Token.EmailAddress = FacebookUser.Email;
                    Token newToken = await _DataService.GenerateAccessTokenAsync(m_Token);

                    await InsertAccessTokenInLocalDB(newToken);

                    IsProcessCompleted = true;
                }
                else
                {
                    Token m_Token = new Token();
                    m_Token.UserId = Convert.ToString(existingAccessToken.UserId);
                    m_Token.Id = Convert.ToString(existingAccessToken.AccessTokenId);
                    m_Token.AccessToken = existingAccessToken.Access_Token;
                    m_Token.CreatedOn = existingAccessToken.CreatedOn;
                    Token updateToken = await _DataService.GenerateNewAccessToken(m_Token);

                    // A null renewal leaves the stored token unchanged and IsProcessCompleted
                    // false, so the user stays on this page.
                    if (updateToken != null)
                    {
                        await UpdateAccessTokenInLocalDB(updateToken, existingAccessToken);

                        IsProcessCompleted = true;
                    }
                }
            }
            catch (Exception)
            {
                ErrorFacebookLogin = "Error connecting via Facebook.";
            }
            finally
            {
                // Navigation happens in finally, after IsBusy is reset, and is skipped whenever an
                // earlier step returned or threw.
                IsBusy = false;
                if (IsProcessCompleted)
                    GoToHomePage();
            }
        }
        /// <summary>
        /// UserId is parsed from the string id, and the row starts logged in at UtcNow.
        /// </summary>
        public async Task<bool> InsertLoginInLocalDB(string uid)
        {
            Login m_login = new Login();
            m_login.UserId = Convert.ToInt64(uid);
            m_login.LoginOn = DateTime.UtcNow;
            m_login.LogoutOn = null;

            return await App.MyLocalDatabase.AddLogin(m_login);
        }
        public async Task<bool> InsertAccessTokenInLocalDB(Token token)
        {
            AccessToken m_AccessToken = new AccessToken();
            m_AccessToken.UserId = Convert.ToInt64(token.UserId);
            m_AccessToken.AccessTokenId = Convert.ToInt64(token.Id);
            m_AccessToken.Access_Token = token.AccessToken;

            return await App.MyLocalDatabase.AddAccessToken(m_AccessToken);
        }
        /// <summary>
        /// Updates the passed row in place, keeping its Id and UserId and replacing only the token
        /// text and the token id.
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
        /// The string id is parsed to long before the lookup.
        /// </summary>
        public async Task<Login> GetLoginOfSpecificUserFromLocalDB(string uid)
        {
            return await App.MyLocalDatabase.GetLoginOfSpecificUser(Convert.ToInt64(uid));
        }

        #endregion
    }
}
