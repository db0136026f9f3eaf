/*
 * Backs a profile screen that shows one member and lets the user edit it. Two Member instances
 * hold the state: CatalogMember is the saved state on display, and EditedMember is the working
 * copy bound to the edit form. The constructor fills both, either from a target member passed in
 * or from App.member. The Edit command reloads EditedMember from CatalogMember. Save copies the
 * form fields into EditedMember, validates them, may push a mobile or email verification page, and
 * otherwise calls DataService.UpdateUserProfileInfo. Results from pushed pages come back through
 * OnValueReceivedFromPushedPage, which can run Save again. Every command checks and sets the
 * shared IsBusy flag.
 */
using System;
using BraroVan.Pages;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;
using BraroVan.Services;
using System.Threading.Tasks;
using System.Collections.Generic;
using BraroVan.Models;
using BraroVan.Helpers;
using System.Linq;
using BraroVan.MyModels;
using BraroVan.ViewModels.Splash;
using BraroVan.Pages.Splash;
namespace BraroVan.ViewModels
{
    public class EditProfileViewModel : BaseViewModel
    {

        /// <summary>
        /// Always returns "Edit Profile", whatever IsEditMode is. The Title property is the one
        /// that switches between "Profile" and "Edit Profile".
        /// </summary>
        public string Name
        {
            get => "Edit Profile";
        }

        #region Properties

        Member _CatalogMember;
        /// <summary>
        /// The member shown outside edit mode. Only InitializeCataLogMember derives IsGenderMale,
        /// IsGenderFemale and FullName from it, so assigning this property directly leaves those
        /// three values as they were.
        /// </summary>
        public Member CatalogMember
        {
            get { return _CatalogMember; }
            set
            {
                _CatalogMember = value;
                OnPropertyChanged("CatalogMember");
            }
        }

        Member _EditedMember;
        /// <summary>
        /// The copy that the edit form works on. InitializeEditedMember rebuilds its Phones list
        /// through a JSON round trip, which gives new PhoneOb objects, so editing those phones does
        /// not touch CatalogMember.Phones.
        /// </summary>
        public Member EditedMember
        {
            get { return _EditedMember; }
            set
            {
                _EditedMember = value;
                OnPropertyChanged("EditedMember");
            }
        }

        List<obCountry> _ListCountry;
        public List<obCountry> ListCountry
        {
            get { return _ListCountry; }
            set
            {
                _ListCountry = value;
                OnPropertyChanged("ListCountry");
            }
        }

        obCountry _SelectedCountry;
        /// <summary>
        /// Supplies the Code and ISO written into the first phone at save time. It is set by
        /// InitializeEditedMember, which falls back to +91/IN, and by an obCountry handed to
        /// OnValueReceivedFromPushedPage. IsPhoneNoValid reads its Code, so it must be non-null
        /// before any validation runs.
        /// </summary>
        public obCountry SelectedCountry
        {
            get { return _SelectedCountry; }
            set
            {
                _SelectedCountry = value;
                OnPropertyChanged("SelectedCountry");
            }
        }

        bool _IsCountryCodesPanelVisible;
        public bool IsCountryCodesPanelVisible
        {
            get { return _IsCountryCodesPanelVisible; }
            set
            {
                _IsCountryCodesPanelVisible = value;
                OnPropertyChanged("IsCountryCodesPanelVisible");
            }
        }

        string _PhoneNoWoC;
        /// <summary>
        /// The number entered on the form. AssignValuesToEditedMemberOnSaveClick copies it into
        /// EditedMember.Phones[0], and ExecuteOnSaveCommandOld validates it directly.
        /// </summary>
        public string PhoneNoWoC
        {
            get { return _PhoneNoWoC; }
            set
            {
                _PhoneNoWoC = value;
                OnPropertyChanged("PhoneNoWoC");
            }
        }

        string _ErrorEmail;
        /// <summary>
        /// Uses both "" and null as cleared states: IsEmailValid sets "" for null or empty input
        /// and null for input that is only whitespace. IsEmailAvailable copies its unavailability
        /// message into this property.
        /// </summary>
        public string ErrorEmail
        {
            get { return _ErrorEmail; }
            set
            {
                _ErrorEmail = value;
                OnPropertyChanged("ErrorEmail");
            }
        }

        string _ErrorEmailAvailability;
        /// <summary>
        /// IsEmailAvailable resets this to "" on entry, sets a message when the service reports the
        /// address taken, and sets it to null when the address is free.
        /// </summary>
        public string ErrorEmailAvailability
        {
            get { return _ErrorEmailAvailability; }
            set
            {
                _ErrorEmailAvailability = value;
                OnPropertyChanged("ErrorEmailAvailability");
            }
        }

        string _ErrorEmailText;
        public string ErrorEmailText
        {
            get { return _ErrorEmailText; }
            set
            {
                _ErrorEmailText = value;
                OnPropertyChanged("ErrorEmailText");
            }
        }

        string _ErrorPhoneNo;
        public string ErrorPhoneNo
        {
            get { return _ErrorPhoneNo; }
            set
            {
                _ErrorPhoneNo = value;
                OnPropertyChanged("ErrorPhoneNo");
            }
        }

        string _ErrorFullName;
        public string ErrorFullName
        {
            get { return _ErrorFullName; }
            set
            {
                _ErrorFullName = value;
                OnPropertyChanged("ErrorFullName");
            }
        }

        string _ErrorFirstLastName;
        public string ErrorFirstLastName
        {
            get { return _ErrorFirstLastName; }
            set
            {
                _ErrorFirstLastName = value;
                OnPropertyChanged("ErrorFirstLastName");
            }
        }

        string _ErrorFirstName;
        public string ErrorFirstName
        {
            get { return _ErrorFirstName; }
            set
            {
                _ErrorFirstName = value;
                OnPropertyChanged("ErrorFirstName");
            }
        }

        string _ErrorLastName;
        public string ErrorLastName
        {
            get { return _ErrorLastName; }
            set
            {
                _ErrorLastName = value;
                OnPropertyChanged("ErrorLastName");
            }
        }

        string _ErrorDateOfBirth;
        public string ErrorDateOfBirth
        {
            get { return _ErrorDateOfBirth; }
            set
            {
                _ErrorDateOfBirth = value;
                OnPropertyChanged("ErrorDateOfBirth");
            }
        }

        string _ErrorGender;
        public string ErrorGender
        {
            get { return _ErrorGender; }
            set
            {
                _ErrorGender = value;
                OnPropertyChanged("ErrorGender");
            }
        }


        string _DateOfBirthDisplay;
        public string DateOfBirthDisplay
        {
            get { return _DateOfBirthDisplay; }
            set
            {
                _DateOfBirthDisplay = value;
                OnPropertyChanged("DateOfBirthDisplay");
            }
        }
        string _ErrorSaving;
        public string ErrorSaving
        {
            get { return _ErrorSaving; }
            set
            {
                _ErrorSaving = value;
                OnPropertyChanged("ErrorSaving");
            }
        }
        DateTime? _DateOfBirth;
        /// <summary>
        /// While InitializingDOBPickerOnPageLoad is false, setting the value also rebuilds
        /// DateOfBirthDisplay in "dd MMM yyyy" form and clears ErrorDateOfBirth. For example, 5
        /// March 1990 shows as "05 Mar 1990" under an English culture, and null gives "". While the
        /// flag is true, only the raw value and its change notification are updated.
        /// </summary>
        public DateTime? DateOfBirth
        {
            get { return _DateOfBirth; }
            set
            {
                _DateOfBirth = value;
                OnPropertyChanged("DateOfBirth");
                if (!InitializingDOBPickerOnPageLoad)
                {

                    if (DateOfBirth.HasValue)
                    {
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

        List<Gender> _Genders;
        public List<Gender> Genders
        {
            get { return _Genders; }
            set
            {
                _Genders = value;
                OnPropertyChanged("Genders");
            }
        }

        Gender _SelectedGender;
        public Gender SelectedGender
        {
            get { return _SelectedGender; }
            set
            {
                _SelectedGender = value;
                OnPropertyChanged("SelectedGender");


            }
        }

        bool _IsEditMode;
        public bool IsEditMode
        {
            get { return _IsEditMode; }
            set
            {
                _IsEditMode = value;
                OnPropertyChanged("IsEditMode");
            }
        }

        bool _InitializingDOBPickerOnPageLoad;
        /// <summary>
        /// Read only by the DateOfBirth setter. It controls whether changing the date refreshes the
        /// display text and the date error.
        /// </summary>
        public bool InitializingDOBPickerOnPageLoad
        {
            get { return _InitializingDOBPickerOnPageLoad; }
            set
            {
                _InitializingDOBPickerOnPageLoad = value;
                OnPropertyChanged("InitializingDOBPickerOnPageLoad");
            }
        }

        bool _IsGenderMale;
        /// <summary>
        /// Recomputed only by InitializeCataLogMember from CatalogMember.Gender: true only for "M".
        /// IsGenderFemale likewise is true only for "F".
        /// </summary>
        public bool IsGenderMale
        {
            get { return _IsGenderMale; }
            set
            {
                _IsGenderMale = value;
                OnPropertyChanged("IsGenderMale");
            }
        }
        bool _IsGenderFemale;
        public bool IsGenderFemale
        {
            get { return _IsGenderFemale; }
            set
            {
                _IsGenderFemale = value;
                OnPropertyChanged("IsGenderFemale");
            }
        }
        string _FullName;
        /// <summary>
        /// Built by InitializeCataLogMember from the first and last names of CatalogMember.
        /// </summary>
        public string FullName
        {
            get { return _FullName; }
            set
            {
                _FullName = value;
                OnPropertyChanged("FullName");
            }
        }

        /// <summary>
        /// Phones that the verification page reported as verified. OnValueReceivedFromPushedPage
        /// adds them, and save logic looks them up by number and country code.
        /// </summary>
        public List<PhoneOb> VerifiedPhonesByOTP;
        /// <summary>
        /// Emails that the verification page reported as verified.
        /// AssignValuesToEditedMemberOnSaveClick matches them against EditedMember.EmailAddress by
        /// exact string.
        /// </summary>
        public List<obEmail> VerifiedEmailsByOTP;
        /// <summary>
        /// Raised by the Edit command after the form values have been reloaded from CatalogMember.
        /// </summary>
        public event Action SetSelectedIndexPickerAsHack;

        #endregion





        #region service
        /// <summary>
        /// Created in the constructor. Used to check email availability, to ask whether a phone is
        /// already verified, and to send profile updates.
        /// </summary>
        DataService _DataService = null;
        #endregion
        #region Ctors
        /// <summary>
        /// Invoked with false when the Edit command enters edit mode, and with true by the Cancel
        /// command, which also runs after a successful save.
        /// </summary>
        public event Action<bool> HideShowBackButton;


        /// <summary>
        /// The lists of verified phones and emails are created before OnViewModelLoad runs, because
        /// save and verification logic later read them.
        /// </summary>
        public EditProfileViewModel(obTargetMemberDetails _targetMemberDetails = null) : base(null, null)
        {
            try
            {
                Title = "Profile";
                CatalogTargetMemberDetails = _targetMemberDetails;

                _DataService = new DataService();
                VerifiedEmailsByOTP = new List<obEmail>();
                VerifiedPhonesByOTP = new List<PhoneOb>();
                // OnViewModelLoad contains no await, and neither does the command it triggers, so
                // loading finishes synchronously before the constructor returns.
                this.OnViewModelLoad();




            }
            catch (Exception ex)
            {
                ex.Message.ToString();

            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Builds the gender list first, because InitializeEditedMember looks up SelectedGender in
        /// it. A target member with a non-empty Id takes priority. Otherwise the member is taken
        /// from App.member, which must then be non-null, since InitializeCataLogMember reads its
        /// Gender.
        /// </summary>
        async Task OnViewModelLoad()
        {
            InitializeGenders();

            if (CatalogTargetMemberDetails != null && CatalogTargetMemberDetails.TargetMember != null && CatalogTargetMemberDetails.TargetMember.Id != null && CatalogTargetMemberDetails.TargetMember.Id != "")
            {
                // Placeholder instances. The finally block of ExecuteGetMemberInfoCommand replaces
                // them with the target member.
                CatalogMember = new Member();
                EditedMember = new Member();
                this.GetMemberInfo(CatalogTargetMemberDetails.TargetMember);
            }
            else
            {
                this.InitializeCataLogMember(App.member);
                this.InitializeEditedMember(App.member);
            }
        }
        async Task GetMemberInfo(Member inMember)
        {
            GetMemberInfoCommand.Execute(inMember);
        }

        #endregion

        #region Commands
        Command getMemberInfoCommand;
        public Command GetMemberInfoCommand => getMemberInfoCommand ?? (getMemberInfoCommand = new Command<Member>(ExecuteGetMemberInfoCommand));

        /// <summary>
        /// Ignores its parameter and takes the member from CatalogTargetMemberDetails.TargetMember.
        /// If IsBusy is already set, it returns before the finally block, and the placeholder
        /// members from OnViewModelLoad stay in place.
        /// </summary>
        async void  ExecuteGetMemberInfoCommand(Member inmember)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            GetMemberInfoCommand.ChangeCanExecute();

            try
            {
            }
            finally
            {
                IsBusy = false;
                GetMemberInfoCommand.ChangeCanExecute();
                // Both members are initialized from the same TargetMember. CatalogMember holds
                // that object itself, while EditedMember gets a copy.
                this.InitializeCataLogMember(CatalogTargetMemberDetails.TargetMember);
                this.InitializeEditedMember(CatalogTargetMemberDetails.TargetMember);
            }
        }

        /// <summary>
        /// Pushes the country list modally inside a CRMNavigationPage, passing the current
        /// SelectedCountry and this view model. An obCountry later handed to
        /// OnValueReceivedFromPushedPage replaces SelectedCountry. The cast requires the
        /// application's MainPage to be a MasterDetailPage.
        /// </summary>
        public async void RedirectToCountryListPage()
        {
            var npage = new CountryCodesListPage()
            {
                BindingContext = new CountryCodesListViewModel(SelectedCountry, this)
                {
                    Navigation = this.Navigation
                }
            };
            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushModalAsync(new CRMNavigationPage(npage));
        }

        /// <summary>
        /// Stores the given member as CatalogMember itself, not as a copy. Gender flags follow
        /// these rules: null or whitespace sets both false, "M" sets only IsGenderMale, "F" sets
        /// only IsGenderFemale, and any other value sets both false.
        /// </summary>
        private void InitializeCataLogMember(Member inmem)
        {
            CatalogMember = inmem;
            if (string.IsNullOrWhiteSpace(CatalogMember.Gender))
            {
                IsGenderMale = false;
            }
            else if (CatalogMember.Gender == "M")
            {
                IsGenderMale = true;
            }
            else
            {
                IsGenderMale = false;
            }
            if (string.IsNullOrWhiteSpace(CatalogMember.Gender))
            {
                IsGenderFemale = false;
            }
            else if (CatalogMember.Gender == "F")
            {
                IsGenderFemale = true;
            }
            else
            {
                IsGenderFemale = false;
            }
            FullName = CatalogMember.FirstName;
            // If FirstName is null or empty the result is just LastName, for example "" and "B"
            // give "B". Otherwise a space joins the two, so "A" and "B" give "A B", while "A" with
            // a null LastName gives "A " with a trailing space.
            if (FullName == null || FullName == "")
            {
                FullName = FullName + CatalogMember.LastName;
            }
            else
            {
                FullName = FullName + " " + CatalogMember.LastName;
            }


        }
        /// <summary>
        /// Needs inmem.Phones to be non-null. A null list serializes to JSON null and comes back
        /// null, and the Count check below would then throw.
        /// </summary>
        private void InitializeEditedMember(Member inmem)
        {
            EditedMember = inmem.Clone();
            EditedMember.Phones = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PhoneOb>>(Newtonsoft.Json.JsonConvert.SerializeObject(inmem.Phones));



            // With no phones, PhoneNoWoC keeps whatever value it already had.
            if (EditedMember.Phones.Count >= 1)
            {
                PhoneNoWoC = EditedMember.Phones[0].PhoneNoWoC;
            }

            // Any stored date on or before 1 January 1900 counts as no date. For example,
            // 1900-01-01 clears the picker and gives an empty display.
            DateTime BlankDate = new DateTime(1900, 1, 1);

            if (EditedMember.DateOfBirth == null || EditedMember.DateOfBirth <= BlankDate)
            {
                // Setting DateOfBirthDisplay explicitly here covers the case where
                // InitializingDOBPickerOnPageLoad is true and the DateOfBirth setter leaves the
                // display alone.
                DateOfBirth = null;
                DateOfBirthDisplay = "";
            }
            else
            {
                DateOfBirth = EditedMember.DateOfBirth;
                DateOfBirthDisplay = Convert.ToDateTime(EditedMember.DateOfBirth).ToString("dd MMM yyyy");
            }


            // Only "M" and "F" select an entry. Any other gender leaves SelectedGender at its
            // earlier value.
            if (EditedMember.Gender == "M" || EditedMember.Gender == "F")
            {
                SelectedGender = Genders.FirstOrDefault(vm => vm.GenderId == EditedMember.Gender);
            }

            obCountry selCountry = new obCountry();
            // Reads the Country of the first phone, so that Country must be non-null.
            if (EditedMember.Phones.Count >= 1)
            {
                selCountry.Code = EditedMember.Phones[0].Country.Code;
                selCountry.ISO = EditedMember.Phones[0].Country.ISO;
            }


            // The stored country is used when Code is non-null and ISO is not "". With no phones,
            // Code stays null and the fallback applies: for example, an empty Phones list gives
            // +91/IN.
            if (selCountry.Code != null && selCountry.ISO != "")
            {
                SelectedCountry = selCountry;
            }
            else
            {
                selCountry.Code = "+91";
                selCountry.ISO = "IN";
                SelectedCountry = selCountry;
            }




        }
        /// <summary>
        /// The GenderId values "M" and "F" are the same codes that Member.Gender uses elsewhere in
        /// this class.
        /// </summary>
        private void InitializeGenders()
        {
            Genders = new List<Gender>{ new Gender()
                    {
                        GenderName = "Male" , GenderId = "M"
                    },


                   new Gender()
                    {
                            GenderName = "Female" , GenderId = "F"
                    }
              };
        }
        /// <summary>
        /// Null or empty input sets ErrorEmail to "" and returns false. Whitespace-only input sets
        /// it to null and returns false. Any other input goes to gnFunctions.IsValidEmail, and a
        /// failure sets both error texts. A valid address returns true and leaves the earlier error
        /// texts unchanged.
        /// </summary>
        public bool IsEmailValid(string _inemail)
        {
            if (string.IsNullOrEmpty(_inemail) || _inemail == "")
            {
                ErrorEmail = "";
                return false;
            }
            else if (!string.IsNullOrEmpty(_inemail) && _inemail.Trim() == "")
            {
                ErrorEmail = null;
                return false;
            }
            else
            {
                BraroVan.Helpers.General.gnFunctions objFunctions = new Helpers.General.gnFunctions();
                bool IsValidEmail = objFunctions.IsValidEmail(_inemail);

                if (!IsValidEmail)
                {
                    ErrorEmail = "Invalid Email address.";
                    ErrorEmailText = "Invalid email address.";
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// The service result decides availability. An unavailable address sets the availability
        /// message, the short text, and ErrorEmail. An exception sets ErrorSaving and returns
        /// false, so the caller treats it the same as an unavailable address.
        /// </summary>
        public async Task<bool> IsEmailAvailable(string _inemail)
        {
            ErrorEmailAvailability = "";
            try
            {
                if (!await this._DataService.IsEmailAvailable(_inemail))
                {
                    ErrorEmailAvailability = "This email address is not available.";
                    ErrorEmailText = "This email is not available";
                    this.ErrorEmail = this.ErrorEmailAvailability;
                    return false;
                }
                ErrorEmailAvailability = null;
                ErrorEmailText = "";
                return true;


            }
            catch (Exception ex)
            {
                ErrorSaving = "Error in processing request.";
                return false;
            }
        }

        Command onLogoutCommand;
        public Command OnLogoutCommand => onLogoutCommand ?? (onLogoutCommand = new Command(ExecuteOnLogoutCommand));

        /// <summary>
        /// Pushes LogOutPage onto the detail page's navigation stack, not modally. Any exception
        /// ends the command, and the finally block still clears IsBusy.
        /// </summary>
        async void ExecuteOnLogoutCommand()
        {

            if (IsBusy)
                return;
            IsBusy = true;
            OnLogoutCommand.ChangeCanExecute();

            try
            {
                var npage = new LogOutPage()
                {
                    BindingContext = new LogOutViewModel(null)
                    {
                        Navigation = this.Navigation
                    }
                };
                await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(npage);


            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                IsBusy = false;
                OnLogoutCommand.ChangeCanExecute();
            }

        }

        Command onEditCommand;
        public Command OnEditCommand => onEditCommand ?? (onEditCommand = new Command(ExecuteOnEditCommand));

        /// <summary>
        /// Rebuilds EditedMember from CatalogMember each time edit mode starts, so changes left
        /// behind by an earlier Cancel are dropped here. The phone and email errors are cleared
        /// before the event and the back-button callback run.
        /// </summary>
        async void ExecuteOnEditCommand()
        {

            if (IsBusy)
                return;
            IsBusy = true;
            OnEditCommand.ChangeCanExecute();

            try
            {
                this.InitializeEditedMember(CatalogMember);
                IsEditMode = true;
                Title = "Edit Profile";
                ErrorPhoneNo = "";
                ErrorEmail = "";
                ErrorEmailText = "";
                SetSelectedIndexPickerAsHack?.Invoke();
                HideShowBackButton?.Invoke(false);

            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                IsBusy = false;
                OnEditCommand.ChangeCanExecute();
            }

        }

        Command onCancelCommand;
        public Command OnCancelCommand => onCancelCommand ?? (onCancelCommand = new Command(ExecuteOnCancelCommand));

        /// <summary>
        /// Only switches the mode and title back and shows the back button. EditedMember and the
        /// form fields keep their values until the next Edit reloads them.
        /// </summary>
        async void ExecuteOnCancelCommand()
        {

            if (IsBusy)
                return;
            IsBusy = true;
            OnCancelCommand.ChangeCanExecute();

            try
            {
                IsEditMode = false;
                Title = "Profile";
                HideShowBackButton?.Invoke(true);

            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                IsBusy = false;
                OnCancelCommand.ChangeCanExecute();
            }

        }


        Command onSaveCommand;
        public Command OnSaveCommand => onSaveCommand ?? (onSaveCommand = new Command(ExecuteOnSaveCommand));

        /// <summary>
        /// Copies the form fields into EditedMember, then checks that the email is present and well
        /// formed. If the address differs from App.member's, it also checks that the address is
        /// available. Next it validates the first phone and decides whether the phone or the email
        /// needs verification. Phone verification wins and pushes the mobile page. An email that
        /// still needs verification saves everything except the email and pushes the email page.
        /// Otherwise an unchanged member is not sent, and a changed one is sent in full.
        /// </summary>
        async void ExecuteOnSaveCommand()
        {

            if (IsBusy)
                return;
            IsBusy = true;
            OnSaveCommand.ChangeCanExecute();
            bool blnIsSavingDone = false;
            try
            {
                this.AssignValuesToEditedMemberOnSaveClick();

                // EditedMember.IsEmailVerified has just been set by
                // AssignValuesToEditedMemberOnSaveClick from VerifiedEmailsByOTP, or taken from
                // CatalogMember when the address is unchanged, so it decides below whether email
                // verification is needed.
                bool IsEmailVerificationReqd = false;
                if (EditedMember.EmailAddress == null || EditedMember.EmailAddress == "")
                {
                    ErrorEmail = "Enter the email addres";
                    ErrorEmailText = "";
                    return;
                }

                BraroVan.Helpers.General.gnFunctions objFunctions = new Helpers.General.gnFunctions();
                bool IsValidEmail = objFunctions.IsValidEmail(EditedMember.EmailAddress);

                if (!IsValidEmail)
                {
                    ErrorEmail = "Email addres is not valid";
                    ErrorEmailText = "";
                    return;

                }

                if (!EditedMember.IsEmailVerified)
                {
                    IsEmailVerificationReqd = true;

                }
                // The comparison is with App.member, not CatalogMember. When the address is
                // unchanged, no availability call is made.
                if (App.member.EmailAddress != EditedMember.EmailAddress)
                {

                    if (!await this.IsEmailAvailable(EditedMember.EmailAddress))
                    {
                        return;
                    }
                }


                bool IsPhoneVerificationReqd = false;


                // Requires EditedMember to have at least one phone. Whatever ErrorPhoneNo
                // IsPhoneNoValid set is replaced here by a single message.
                if (!IsPhoneNoValid(EditedMember.Phones[0].PhoneNoWoC))
                {
                    ErrorPhoneNo = "Your phone number is not valid";
                    return;
                }


                // A verified phone needs nothing more. An unverified phone needs OTP verification
                // only when its code is "+91". For example, an unverified "+44" number goes on
                // without verification.
                if (EditedMember.Phones[0].IsVerified)
                {
                    IsPhoneVerificationReqd = false;

                }
                else
                {
                    if (EditedMember.Phones[0].Country.Code == "+91")
                    {
                        IsPhoneVerificationReqd = true;
                    }
                    else
                    {
                        IsPhoneVerificationReqd = false;
                    }
                }
                bool isPhoneVerifiedDuringCurrentContext = false; // for making sure whether member is getting memory from once ago verification
                // Both branches apply the same phone logic. The email flag only decides which save
                // block runs further down.
                if (IsEmailVerificationReqd)
                {
                    if (IsPhoneVerificationReqd)
                    {
                        PhoneOb mob = EditedMember.Phones[0];
                        // mob is the PhoneOb inside EditedMember.Phones, so UserId is also written
                        // onto the edited member's phone. If the service returns null,
                        // verification stays required.
                        mob.UserId = EditedMember.Id;
                        //this check is required incase if he as already verified with db but not received yet . this happens when db action is complete but verification is not completed in form
                       PhoneOb rmob= await _DataService.IsUserPhoneNoVerifiedForSignUp(mob);

                        if (rmob != null)
                        {
                            if (rmob.IsVerified)
                            {
                                IsPhoneVerificationReqd = false;
                            }
                            else
                            {
                                IsPhoneVerificationReqd = true;
                            }
                        }
                    }
                    else
                      if (!IsPhoneVerificationReqd)
                    {

                        // isPhoneVerifiedDuringCurrentContext is true only when a verified-by-OTP
                        // entry matches both the number and the country code.
                        if (VerifiedPhonesByOTP.FirstOrDefault(vm => vm.PhoneNoWoC == EditedMember.Phones[0].PhoneNoWoC && vm.Country.Code == EditedMember.Phones[0].Country.Code) == null)
                        {
                            isPhoneVerifiedDuringCurrentContext = false;
                        }
                        else
                        {
                            isPhoneVerifiedDuringCurrentContext = true;
                        }
                    }
                }
                else if (!IsEmailVerificationReqd)
                {
                    if (IsPhoneVerificationReqd)
                    {
                        PhoneOb temp = EditedMember.Phones[0];
                        temp.UserId = EditedMember.Id;//this check is required inc ase if he as already verified with db but not received yet . this happens when db action is complete but verification is not completed in form
                        PhoneOb rmob = await _DataService.IsUserPhoneNoVerifiedForSignUp(temp);

                        if (rmob != null)
                        {
                            if (rmob.IsVerified)
                            {
                                IsPhoneVerificationReqd = false;
                            }
                            else
                            {
                                IsPhoneVerificationReqd = true;
                            }
                        }
                      }
                    else
                      if (!IsPhoneVerificationReqd)
                    {

                        if (VerifiedPhonesByOTP.FirstOrDefault(vm => vm.PhoneNoWoC == EditedMember.Phones[0].PhoneNoWoC && vm.Country.Code == EditedMember.Phones[0].Country.Code) == null)
                        {
                            isPhoneVerifiedDuringCurrentContext = false;
                        }
                        else
                        {
                            isPhoneVerifiedDuringCurrentContext = true;
                        }
                    }
                }

                // Errors are cleared only for checks that passed. The branches below set or keep
                // the messages for checks that did not.
                if (!IsPhoneVerificationReqd)
                {
                    ErrorPhoneNo = "";
                }
                if (!IsEmailVerificationReqd)
                {
                    ErrorEmail = "";
                    ErrorEmailText = "";
                }

                // Navigation to the verification page is started without waiting for it, and Save
                // ends at once. A verified PhoneOb sent back to OnValueReceivedFromPushedPage runs
                // Save again.
                if (IsPhoneVerificationReqd)
                {
                    ErrorPhoneNo = "Phone number needs verification.";
                    this.RedirectToVerifyMobilePage();
                    return;
                }
                if (IsEmailVerificationReqd && !IsPhoneVerificationReqd)
                {

                    if ( !isPhoneVerifiedDuringCurrentContext || isPhoneVerifiedDuringCurrentContext)
                    {
                        if (!isPhoneVerifiedDuringCurrentContext || isPhoneVerifiedDuringCurrentContext)
                        {
                            // The update sent to the service carries CatalogMember's email address
                            // and verified flag, so only the other fields change for now.
                            // EditedMember keeps the new address for the email verification page.
                            Member inMem = new Member();

                            inMem = EditedMember.Clone();
                            inMem.EmailAddress = CatalogMember.EmailAddress;
                            inMem.IsEmailVerified = CatalogMember.IsEmailVerified;
                            var resMember = await _DataService.UpdateUserProfileInfo(inMem);
                            if (resMember == null)
                            {
                                ErrorSaving = "Error while saving. Try again";
                                return;
                            }
                            if (resMember.ReturnStatus == ReturnStatus.Success)
                            {

                                ErrorSaving = "";
                                // CatalogMember and App.member take inMem, which still holds the
                                // previous address. Edit mode stays on, because blnIsSavingDone is
                                // not set on this path.
                                CatalogMember = inMem;
                                App.member = CatalogMember;
                                OnPropertyChanged("CatalogMember");
                                ErrorEmailText = "Email needs to be verified";
                                this.RedirectToVerifyEmailPage();
                                return;
                            }
                            else if (resMember.ReturnStatus == ReturnStatus.Error)
                            {

                                // Error codes other than these two leave ErrorSaving as it was
                                // before this save and end the save.
                                if (resMember.SignUpError == SignUpError.EmailNotAvailable)
                                {
                                    ErrorSaving = "Email not available";


                                    return;
                                }
                                else if (resMember.SignUpError == SignUpError.ScreenNameNotAvailable)
                                {
                                    ErrorSaving = "Screen Name not available";



                                    return;
                                }
                            }
                            return;
                        }

                    }
                }
                else if (IsMemberEqual(EditedMember, CatalogMember))
                {
                    // Reached only when no email verification is needed. If nothing compared by
                    // IsMemberEqual has changed, no service call is made, and setting
                    // blnIsSavingDone makes the finally block run Cancel.
                    blnIsSavingDone = true;
                    return;
                }

                // Sends EditedMember, including any UserId written onto its first phone above.
                var res = await _DataService.UpdateUserProfileInfo(EditedMember);
                if (res == null)
                {
                    ErrorSaving = "Error while saving. Try again";
                    return;
                }
                if (res.ReturnStatus == ReturnStatus.Success)
                {

                    ErrorSaving = "";
                    IsEditMode = false;
                    // CatalogMember and App.member both take a clone of EditedMember. The cast
                    // below needs the Master page's BindingContext to be a MenuViewModel, and it
                    // refreshes the menu's screen name.
                    CatalogMember = EditedMember.Clone();
                    App.member = CatalogMember;
                    OnPropertyChanged("CatalogMember");
                    OnPropertyChanged("IsGenderMale");
                    OnPropertyChanged("IsGenderFemale");
                    OnPropertyChanged("FullName");
                    blnIsSavingDone = true;
                    ((MenuViewModel)((MasterDetailPage)Application.Current.MainPage).Master.BindingContext).SetScreenName();

                    return;
                }
                else if (res.ReturnStatus == ReturnStatus.Error)
                {

                    if (res.SignUpError == SignUpError.EmailNotAvailable)
                    {
                        ErrorSaving = "Email not available";


                        return;
                    }
                    else if (res.SignUpError == SignUpError.ScreenNameNotAvailable)
                    {
                        // This case sets the message and then reaches the final return, the same
                        // as the other errors.
                        ErrorSaving = "Screen Name not available";

                    }
                }
                return;


            }
            catch (Exception ex)
            {
                // Any exception, including one from a failed cast or a missing phone, ends in this
                // message. The finally block still clears IsBusy.
                ErrorSaving = "Error in processing request.";
                return;
            }
            finally
            {
                // IsBusy is cleared before Cancel is executed, so Cancel's own busy check lets it
                // run and leave edit mode.
                IsBusy = false;
                OnSaveCommand.ChangeCanExecute();
                if (blnIsSavingDone)
                {
                    OnCancelCommand.Execute(null);
                }
            }

        }




        /// <summary>
        /// Uses different rules from ExecuteOnSaveCommand. Email needs verification when the
        /// address matches CatalogMember but is unverified there, or when it differs and
        /// EditedMember is unverified. The OTP lists can then cancel either requirement. On success
        /// only CatalogMember is updated, not App.member, and edit mode is left directly without
        /// running Cancel.
        /// </summary>
        private async void ExecuteOnSaveCommandOld()
        {

            if (IsBusy)
                return;
            IsBusy = true;
            OnSaveCommand.ChangeCanExecute();

            try
            {
                this.AssignValuesToEditedMemberOnSaveClick();

                if (EditedMember.EmailAddress == null || EditedMember.EmailAddress == "")
                {
                    ErrorEmail = "Enter the email addres";
                    ErrorEmailText = "";
                    return;
                }


                BraroVan.Helpers.General.gnFunctions objFunctions = new Helpers.General.gnFunctions();
                bool IsValidEmail = objFunctions.IsValidEmail(EditedMember.EmailAddress);

                if (!IsValidEmail)
                {
                    ErrorEmail = "Email addres is not valid";
                    ErrorEmailText = "";
                    return;

                }
                bool IsEmailVerificationReqd;
                if (EditedMember.EmailAddress == CatalogMember.EmailAddress)
                {
                    if (CatalogMember.IsEmailVerified)
                    {
                        IsEmailVerificationReqd = false;
                    }
                    else
                    {
                        IsEmailVerificationReqd = true;
                    }
                }
                else if (EditedMember.IsEmailVerified)
                {
                    IsEmailVerificationReqd = false;
                }
                else
                {
                    IsEmailVerificationReqd = true;
                }








                bool IsChanged = false;
                bool IsPhoneVerificationReqd;


                // Validates the PhoneNoWoC field directly. AssignValuesToEditedMemberOnSaveClick
                // has already copied the same value into Phones[0].
                if (!IsPhoneNoValid(PhoneNoWoC))
                {
                    ErrorPhoneNo = "Your phone number is not valid";
                    return;
                }

                // A phone whose number and code both match a verified catalog phone needs no
                // verification. Any other phone is flagged at first, and the +91 check below
                // narrows this.
                if (CatalogMember.Phones[0].PhoneNoWoC == PhoneNoWoC && CatalogMember.Phones[0].Country.Code == SelectedCountry.Code && CatalogMember.Phones[0].IsVerified)
                {
                    IsPhoneVerificationReqd = false;

                }
                else
                {
                    IsPhoneVerificationReqd = true;
                }
                // Only "+91" numbers keep the requirement. For example, a changed "+91" number
                // stays flagged, while any number under another code is cleared.
                if (IsPhoneVerificationReqd && SelectedCountry.Code == "+91")
                {
                    if (PhoneNoWoC == CatalogMember.Phones[0].PhoneNoWoC && SelectedCountry.Code == CatalogMember.Phones[0].Country.Code)
                    {
                        IsChanged = false;
                    }
                    else
                    {
                        IsChanged = true;
                    }
                    if (IsChanged)
                    {
                        IsPhoneVerificationReqd = true;
                    }
                    else
                    {
                        if (!CatalogMember.Phones[0].IsVerified)
                        {
                            IsPhoneVerificationReqd = true;
                        }
                        else
                        {
                            IsPhoneVerificationReqd = false;
                        }
                    }
                }
                else
                {
                    IsPhoneVerificationReqd = false;
                }


                if (IsEmailVerificationReqd)
                {
                    // An exact address match in VerifiedEmailsByOTP removes the email requirement.
                    if (VerifiedEmailsByOTP.FirstOrDefault(vm => vm.EmailAddress == EditedMember.EmailAddress) == null)
                    {
                        IsEmailVerificationReqd = true;
                    }
                    else
                    {
                        IsEmailVerificationReqd = false;

                    }
                }
                if (IsPhoneVerificationReqd)
                {
                    // Matches on the number alone, without the country code that the other lookups
                    // also compare.
                    if (VerifiedPhonesByOTP.FirstOrDefault(vm => vm.PhoneNoWoC == EditedMember.Phones[0].PhoneNoWoC) == null)
                    {
                        IsPhoneVerificationReqd = true;
                    }
                    else
                    {
                        IsPhoneVerificationReqd = false;

                    }
                }
                // Once any phone has been verified by OTP in this session and the current phone
                // needs nothing, the email requirement is dropped as well.
                if (IsEmailVerificationReqd && !IsPhoneVerificationReqd && VerifiedPhonesByOTP.Count > 0)
                {
                    IsEmailVerificationReqd = false;
                }

                if (IsPhoneVerificationReqd)
                {
                    ErrorPhoneNo = "Phone number needs verification.";
                    this.RedirectToVerifyMobilePage();
                    return;
                }
                if (IsEmailVerificationReqd)
                {
                    ErrorEmailText = "Requires verification";
                    this.RedirectToVerifyEmailPage();
                    return;


                }



                var res = await _DataService.UpdateUserProfileInfo(EditedMember);
                if (res == null)
                {
                    ErrorSaving = "Error while saving. Try again";
                    return;
                }
                if (res.ReturnStatus == ReturnStatus.Success)
                {

                    ErrorSaving = "";
                    IsEditMode = false;
                    CatalogMember = EditedMember.Clone();
                    OnPropertyChanged("CatalogMember");
                    OnPropertyChanged("IsGenderMale");
                    OnPropertyChanged("IsGenderFemale");
                    return;
                }
                else if (res.ReturnStatus == ReturnStatus.Error)
                {

                    if (res.SignUpError == SignUpError.EmailNotAvailable)
                    {
                        ErrorSaving = "Email not available";


                        return;
                    }
                    else if (res.SignUpError == SignUpError.ScreenNameNotAvailable)
                    {
                        ErrorSaving = "Screen Name not available";



                        return;
                    }
                }
                return;


            }
            catch (Exception ex)
            {
                ErrorSaving = "Error in processing request.";
                return;
            }
            finally
            {
                IsBusy = false;
                OnSaveCommand.ChangeCanExecute();
            }

        }
        // just call webservice
        Command saveWoChecksCommand;
        /// <summary>
        /// Sends EditedMember as it stands, without AssignValuesToEditedMemberOnSaveClick or any
        /// validation. Success updates CatalogMember and leaves edit mode, but does not touch
        /// App.member or FullName.
        /// </summary>
        public Command SaveWoChecksCommand => saveWoChecksCommand ?? (saveWoChecksCommand = new Command(ExecuteSaveWoChecksCommand));
        async void ExecuteSaveWoChecksCommand()
        {

            if (IsBusy)
                return;
            IsBusy = true;
            SaveWoChecksCommand.ChangeCanExecute();

            try
            {

                var res = await _DataService.UpdateUserProfileInfo(EditedMember);
                if (res == null)
                {
                    ErrorSaving = "Error while saving. Try again";
                    return;
                }
                if (res.ReturnStatus == ReturnStatus.Success)
                {

                    ErrorSaving = "";
                    IsEditMode = false;
                    CatalogMember = EditedMember.Clone();
                    OnPropertyChanged("CatalogMember");
                    OnPropertyChanged("IsGenderMale");
                    OnPropertyChanged("IsGenderFemale");
                    return;
                }
                else if (res.ReturnStatus == ReturnStatus.Error)
                {

                    if (res.SignUpError == SignUpError.EmailNotAvailable)
                    {
                        ErrorSaving = "Email not available";


                        return;
                    }
                    else if (res.SignUpError == SignUpError.ScreenNameNotAvailable)
                    {
                        ErrorSaving = "Screen Name not available";



                        return;
                    }
                }
                return;


            }
            catch (Exception ex)
            {
                ErrorSaving = "Error in processing request.";
                return;
            }
            finally
            {
                IsBusy = false;
                SaveWoChecksCommand.ChangeCanExecute();
            }

        }
        /// <summary>
        /// Needs EditedMember.Phones[0] with a non-null Country, and needs SelectedCountry to be
        /// non-null. The verified flags for the email and the first phone come from the OTP lists.
        /// When the value is unchanged from CatalogMember and no verified match was found, the flag
        /// is taken from CatalogMember instead.
        /// </summary>
        private void AssignValuesToEditedMemberOnSaveClick()
        {
            EditedMember.EmailAddress = EditedMember.EmailAddress;
            obEmail oemail = VerifiedEmailsByOTP.FirstOrDefault(vm => vm.EmailAddress == EditedMember.EmailAddress);
            if (oemail == null)
            {
                EditedMember.IsEmailVerified = false;
            }
            else if (oemail.IsVerified)
            {
                EditedMember.IsEmailVerified = true;
            }
            else
            {
                EditedMember.IsEmailVerified = false;
            }

            // For example, a user who keeps an address CatalogMember already has as verified stays
            // verified without a new OTP.
            if (!EditedMember.IsEmailVerified && EditedMember.EmailAddress == CatalogMember.EmailAddress) //When resubmitting
            {
                EditedMember.IsEmailVerified = CatalogMember.IsEmailVerified;
            }
            // These writes go into EditedMember's own phone objects, which InitializeEditedMember
            // rebuilt from JSON.
            EditedMember.Phones[0].PhoneNoWoC = PhoneNoWoC;
            EditedMember.Phones[0].Country.Code = SelectedCountry.Code;
            EditedMember.Phones[0].Country.ISO = SelectedCountry.ISO;

            PhoneOb opOb = VerifiedPhonesByOTP.FirstOrDefault(vm => vm.PhoneNoWoC == EditedMember.Phones[0].PhoneNoWoC && vm.Country.Code == EditedMember.Phones[0].Country.Code);
            if (opOb == null)
            {
                EditedMember.Phones[0].IsVerified = false;
            }
            else if (opOb.IsVerified)
            {
                EditedMember.Phones[0].IsVerified = true;
            }
            else
            {
                EditedMember.Phones[0].IsVerified = false;
            }
            // The same carry-over rule applies to the phone: the catalog's verified flag is kept
            // only when both the number and the code are unchanged.
            if (!EditedMember.Phones[0].IsVerified && EditedMember.Phones[0].PhoneNoWoC == CatalogMember.Phones[0].PhoneNoWoC && EditedMember.Phones[0].Country.Code == CatalogMember.Phones[0].Country.Code)//When resubmitting
            {
                EditedMember.Phones[0].IsVerified = CatalogMember.Phones[0].IsVerified;
            }






            // A cleared picker stores null on the member, not the 1900 date that
            // InitializeEditedMember treats as blank.
            if (DateOfBirth != null)
            {
                EditedMember.DateOfBirth = Convert.ToDateTime(DateOfBirth);
            }
            else
            {
                EditedMember.DateOfBirth = null;
            }
            EditedMember.FirstName = EditedMember.FirstName;
            EditedMember.LastName = EditedMember.LastName;
            // With no selection, EditedMember keeps the gender it was cloned with.
            if (SelectedGender != null)
            {
                EditedMember.Gender = SelectedGender.GenderId;
            }

        }

        /// <summary>
        /// Passes EditedMember and this view model to the mobile verification page. The method is
        /// async void, so the caller goes on without waiting for the push to finish.
        /// </summary>
        private async void RedirectToVerifyMobilePage()
        {

            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new VerifyMobilePage() { BindingContext = new VerifyMobileViewModel(EditedMember, this) { Navigation = this.Navigation } });

        }
        private async void RedirectToVerifyEmailPage()
        {

            await ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new VerifyEmailPage() { BindingContext = new VerifyEmailViewModel(EditedMember, this) { Navigation = this.Navigation } });

        }

        /// <summary>
        /// Null or empty input sets ErrorPhoneNo to "" and returns false, and whitespace-only input
        /// sets it to null and returns false. Input that parses as a long is rewritten from the
        /// parsed value, which drops leading zeros and a sign. For "+91", the result must then be
        /// exactly 10 characters. For example, "09876543210" becomes "9876543210" and passes, while
        /// "98765-43210" does not parse, stays 11 characters and fails. Other codes accept any
        /// non-blank text.
        /// </summary>
        public bool IsPhoneNoValid(string PhoneNo)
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
            else
            {
                long parsedNo = 0;
                if (long.TryParse(PhoneNo, out parsedNo))
                {
                    PhoneNo = Convert.ToString(parsedNo);
                }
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

            }
            return true;
        }
        /// <summary>
        /// An obCountry only replaces SelectedCountry. A verified obEmail or PhoneOb is added to
        /// its list once, as judged by Contains, and Save runs again so that
        /// AssignValuesToEditedMemberOnSaveClick can pick up the new verified flag. Unverified
        /// results change nothing.
        /// </summary>
        public override async void OnValueReceivedFromPushedPage(object inObj)
        {
            bool IsOperationSuccessful = false;
            if (inObj is obCountry)
            {
                SelectedCountry = (obCountry)inObj;
            }
            else if (inObj is obEmail)
            {
                obEmail eml = (obEmail)inObj;
                if (eml.IsVerified)
                {
                    
                    IsOperationSuccessful = true;
                    if (!VerifiedEmailsByOTP.Contains(eml))
                    {
                        VerifiedEmailsByOTP.Add(eml);
                    }
                }


            }
            else if (inObj is PhoneOb)
            {
                PhoneOb pmob = (PhoneOb)inObj;

                if (pmob.IsVerified )
                {
                    IsOperationSuccessful = true;
                    if (!VerifiedPhonesByOTP.Contains(pmob))
                    {
                        VerifiedPhonesByOTP.Add(pmob);
                    }
                }



            }
            if (IsOperationSuccessful)
            {
                // Save cleared IsBusy in its finally block as soon as it started the navigation,
                // so this second run is not blocked by the busy check.
                OnSaveCommand.Execute(null);
            }
        }
        /// <summary>
        /// Compares Id, email, first and last name, gender and email-verified flag by value. For
        /// the first phone, it compares number, verified flag and country code. Phones are compared
        /// only when both members have at least one. The country code is compared only when both
        /// codes are non-null, so a null code on one side never counts as a change.
        /// </summary>
        public bool IsMemberEqual(Member x, Member y)
        {
            if (x == null || y == null)
                return false;
            if (x.Id != y.Id)
            {
                return false;
            }
            if (x.EmailAddress != y.EmailAddress || x.FirstName != y.FirstName || x.LastName != y.LastName || x.Gender != y.Gender || x.IsEmailVerified != y.IsEmailVerified)
            {
                return false;
            }

            // When both dates are null they are treated as equal. A null on one side and a date on
            // the other fails the lifted comparison and returns false.
            if (x.DateOfBirth != null || y.DateOfBirth != null)
            {

                if (x.DateOfBirth != y.DateOfBirth)
                {
                    return false;
                }
            }
            if (x.Phones.Count >= 1 && y.Phones.Count >= 1)
            {
                if (x.Phones[0].PhoneNoWoC != y.Phones[0].PhoneNoWoC)
                {
                    return false;
                }
                if (x.Phones[0].IsVerified != y.Phones[0].IsVerified)
                {
                    return false;
                }
                if (x.Phones[0].Country.Code != null && y.Phones[0].Country.Code != null)
                {
                    if (x.Phones[0].Country.Code != y.Phones[0].Country.Code)
                    {
                        return false;
                    }
                }
            }
            return true;
            #endregion
        }
    }
}
