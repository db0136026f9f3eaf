/*
 * Drives a multi-step phone verification screen: the user picks a country and enters a number, may
 * choose how an OTP is delivered, enters the OTP, and is then sent on to another page. Four
 * Is...PartVisible flags select which panel is shown, each command switches them once its service
 * call succeeds, and SetTitle derives the page title from whichever flag is set. Country choices
 * come from a fixed three-country list or an embedded XML resource, while a service call fills the
 * voice-permitted country collection. Every command checks the shared base IsBusy flag, so while
 * one runs the others return at once. After a phone is saved as verified or an OTP is accepted,
 * GoToPage picks the next page and the verification pages are removed from the stack.
 */
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Call;
using BraroVan.Services;
using BraroVan.ViewModels.Splash;
using BraroVan.classes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroVan.ViewModels.Base;
using System.Xml.Linq;
using System.IO;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// Holds the typed phone in CatalogPhone across all steps, so each later step sends whatever
    /// country and number the earlier steps left there.
    /// </summary>
    public class VerifyPhoneNoNViewModel : BaseViewModel
    {
        #region countryviewmodel
        /// <summary>
        /// Backing list for the country picker; it is replaced as a whole rather than mutated, so
        /// the setter's change notification is what refreshes the binding.
        /// </summary>
        List<Country> listCountry;
        Country selectedCountry;
        #endregion countryviewmodel
        EventAggregator eventAggregator;
        readonly IDataService _DataService;
        /// <summary>
        /// Fixed display name for this view model; nothing in it changes.
        /// </summary>
        public string Name => "Verify Phone No";
        public List<Country> ListCountry
        {
            get => listCountry;
            set
            {
                listCountry = value;
                OnPropertyChanged("ListCountry");
            }
        }
        public Country SelectedCountry
        {
            get => selectedCountry;
            set
            {
                selectedCountry = value;
                OnPropertyChanged("SelectedCountry");
            }
        }

        /// <summary>
        /// Backing field for the phone being entered and verified; its Country, PhoneNoWoC, Id and
        /// IsVerified are read and written by every step.
        /// </summary>
        PhoneOb catalogPhone;
        public PhoneOb CatalogPhone
        {
            get => catalogPhone;
            set
            {
                catalogPhone = value;
                OnPropertyChanged("CatalogPhone");
            }
        }

        /// <summary>
        /// These four flags act as one panel selector: each transition sets one of them true and
        /// the other three false, and SetTitle reads them in a fixed order.
        /// </summary>
        bool isEnterPhoneNoPartVisible;
        public bool IsEnterPhoneNoPartVisible
        {
            get => isEnterPhoneNoPartVisible;
            set
            {
                isEnterPhoneNoPartVisible = value;
                OnPropertyChanged("IsEnterPhoneNoPartVisible");
            }
        }
        bool isShowPhoneNoPartVisible;
        public bool IsShowPhoneNoPartVisible
        {
            get => isShowPhoneNoPartVisible;
            set
            {
                isShowPhoneNoPartVisible = value;
                OnPropertyChanged("IsShowPhoneNoPartVisible");
            }
        }
        bool isEnterOTPPartVisible;
        public bool IsEnterOTPPartVisible
        {
            get => isEnterOTPPartVisible;
            set
            {
                isEnterOTPPartVisible = value;
                OnPropertyChanged("IsEnterOTPPartVisible");
            }
        }
        bool isConfirmOTPModePartVisible;
        public bool IsConfirmOTPModePartVisible
        {
            get => isConfirmOTPModePartVisible;
            set
            {
                isConfirmOTPModePartVisible = value;
                OnPropertyChanged("IsConfirmOTPModePartVisible");
            }
        }
        /// <summary>
        /// Raised only when the verification service answers with a status other than OK; it is
        /// cleared at the start of every verification attempt.
        /// </summary>
        bool isOTPIncorrect;
        public bool IsOTPIncorrect
        {
            get => isOTPIncorrect;
            set
            {
                isOTPIncorrect = value;
                OnPropertyChanged("IsOTPIncorrect");
            }
        }

        string verificationCode;
        public string VerificationCode
        {
            get => verificationCode;
            set
            {
                verificationCode = value;
                OnPropertyChanged("VerificationCode");
            }
        }
        string errorPhoneNo;
        public string ErrorPhoneNo
        {
            get => errorPhoneNo;
            set
            {
                errorPhoneNo = value;
                OnPropertyChanged("ErrorPhoneNo");
            }
        }
        /// <summary>
        /// Only changes which title the constructor shows first; SetTitle later overwrites it from
        /// the panel flags.
        /// </summary>
        bool useEnterPhoneNoToReceiveCallConcept;
        public bool UseEnterPhoneNoToReceiveCallConcept
        {
            get => useEnterPhoneNoToReceiveCallConcept;
            set
            {
                useEnterPhoneNoToReceiveCallConcept = value;
                OnPropertyChanged("UseEnterPhoneNoToReceiveCallConcept");
            }
        }
        /// <summary>
        /// Target chosen by the caller for after successful verification; None means no page is
        /// pushed, though the verification pages are still removed.
        /// </summary>
        public enum GoToPageFromVerifyPhoneNoPage
        {
            None,
            SelectPhoneNoPage,
            PhoneServiceStatusPage

        }
        SessionRequestObject sessionRequestObject;
        /// <summary>
        /// Passed unchanged to the ConfirmPhoneNoViewModel when redirecting; this property and
        /// GoToPage raise no change notification.
        /// </summary>
        public SessionRequestObject SessionRequestObject { get => sessionRequestObject; set => sessionRequestObject = value; }
        ObservableCollection<obCountry> voiceGeoPermittedCountries;
        public ObservableCollection<obCountry> VoiceGeoPermittedCountries
        {
            get => voiceGeoPermittedCountries;
            set
            {
                voiceGeoPermittedCountries = value;
                OnPropertyChanged("VoiceGeoPermittedCountries");
            }
        }
        GoToPageFromVerifyPhoneNoPage goToPage;
        public GoToPageFromVerifyPhoneNoPage GoToPage { get => goToPage; set => goToPage = value; }
        string headingMessage;
        public string HeadingMessage
        {
            get => headingMessage;
            set
            {
                headingMessage = value;
                OnPropertyChanged("HeadingMessage");
            }
        }
        /// <summary>
        /// The constructor fills the country list before picking SelectedCountry, because the
        /// selection below searches ListCountry and copies the match back into
        /// CatalogPhone.Country.
        /// </summary>
        public VerifyPhoneNoNViewModel(INavigation navigation, SessionRequestObject sessionreqobj, bool _DisplayVoiceGeoPermittedCountries, bool _UseEnterPhoneNoToReceiveCallConcept, GoToPageFromVerifyPhoneNoPage _GoToPageFromVerifyPhoneNoPage, PhoneOb _PhoneToVerify, string _headingMessage)
            : base(navigation, null)
        {
            try
            {
                Navigation = navigation;
                SessionRequestObject = sessionreqobj;
                GoToPage = _GoToPageFromVerifyPhoneNoPage;
                HeadingMessage = _headingMessage;
                // A fresh PhoneOb stamped with the member's Id is the default; a phone passed in
                // replaces it entirely, so it keeps whatever UserId it already had.
                CatalogPhone = new PhoneOb();
                CatalogPhone.UserId = App.member.Id;
                if (_PhoneToVerify != null)
                {
                    CatalogPhone = _PhoneToVerify;
                }
                UseEnterPhoneNoToReceiveCallConcept = _UseEnterPhoneNoToReceiveCallConcept;
                // Title is set here only for the first screen; later transitions set it through
                // SetTitle.
                if (UseEnterPhoneNoToReceiveCallConcept == true)
                {
                    Title = "Enter Mobile No";
                }
                else
                {
                    Title = "Verify Mobile No";
                }
                IsIconBackVisible = true;
                IsEnterPhoneNoPartVisible = true;
                IsShowPhoneNoPartVisible = false;
                IsConfirmOTPModePartVisible = false;
                IsEnterOTPPartVisible = false;
                ListCountry = new List<Country>();
                VoiceGeoPermittedCountries = new ObservableCollection<obCountry>();
                _DataService = new DataService();
                // LoadVoiceGeoPermittedCountries has no await, so it finishes before the selection
                // below runs; InitializeCountryList is also synchronous, while the read command
                // runs in the background and leaves IsBusy set until the service answers.
                if (_DisplayVoiceGeoPermittedCountries == true)
                {
                    LoadVoiceGeoPermittedCountries();
                }
                else
                {
                    InitializeCountryList();
                    // Fire-and-forget: the command returns at its first await, so
                    // VoiceGeoPermittedCountries may still be empty when the constructor ends, and
                    // other commands are ignored until it completes.
                    ReadVoiceGeoPermittedCountriesCommand.Execute(null);
                }
                // With both code and ISO set, the exact pair wins, then any country with that
                // code, then India. For example, Code "+1" with ISO "CA" in the three-country list
                // selects Canada, and "+1" with an unknown ISO falls back to the first "+1" entry,
                // United States.
                if ((CatalogPhone.Country.Code != null && CatalogPhone.Country.Code != "") && (CatalogPhone.Country.ISO != null && CatalogPhone.Country.ISO != ""))
                {
                    SelectedCountry = ListCountry.FirstOrDefault(vm => vm.Code == CatalogPhone.Country.Code && vm.ISO == CatalogPhone.Country.ISO)
                        ?? ListCountry.FirstOrDefault(vm => vm.Code == CatalogPhone.Country.Code)
                        ?? ListCountry.FirstOrDefault(vm => vm.ISO == "IN");
                    CatalogPhone.Country.Code = SelectedCountry.Code;
                    CatalogPhone.Country.ISO = SelectedCountry.ISO;
                }
                else if ((CatalogPhone.Country.Code != null && CatalogPhone.Country.Code != "") && (CatalogPhone.Country.ISO == null || CatalogPhone.Country.ISO == ""))
                {
                    SelectedCountry = ListCountry.FirstOrDefault(vm => vm.Code == CatalogPhone.Country.Code)
                        ?? ListCountry.FirstOrDefault(vm => vm.ISO == "IN");
                    CatalogPhone.Country.Code = SelectedCountry.Code;
                    CatalogPhone.Country.ISO = SelectedCountry.ISO;
                }
                else
                {
                    SelectedCountry = ListCountry.FirstOrDefault(vm => vm.ISO == "IN");
                    CatalogPhone.Country.Code = SelectedCountry.Code;
                    CatalogPhone.Country.ISO = SelectedCountry.ISO;
                }
            }
            catch (Exception objException) { objException.Message.ToString(); }
        }
        /// <summary>
        /// Raises OnBackButtonClicked for the page to handle; IsBusy and ChangeCanExecute block
        /// repeated taps while the handler runs.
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
            catch (Exception objException) { objException.Message.ToString(); }
            finally
            {
                IsBusy = false;
                OnBackButtonClickCommand.ChangeCanExecute();
            }
        }
        /// <summary>
        /// Subscribed by the owning page; the back command invokes it directly.
        /// </summary>
        public event Action OnBackButtonClicked;
        /// <summary>
        /// Builds the country list from an embedded XML resource, so the resource name string must
        /// match the embedded file's namespace-qualified path.
        /// </summary>
        private void InitializeCountryList()
        {
            Assembly assembly = typeof(VerifyPhoneNoNViewModel).GetTypeInfo().Assembly;

            XDocument document = new XDocument();
            using (Stream stream = assembly.GetManifestResourceStream("BraroVan.Resources.CountryCodes.ctrycallingcodes.xml"))
            {
                document = XDocument.Load(stream);
            }
            // Each string-array element becomes one Country; its item children are read by
            // position: first is Code, second Name, third ISO. Extra items are ignored, and fewer
            // items leave the later fields unset.
            ListCountry = new List<Country>();
            foreach (var r in document.Descendants("string-array"))
            {
                Country objCountry = new Country();
                var i = 0;
                foreach (var node in r.Elements("item"))
                {
                    i++;
                    string val = node.Value;
                    if (i == 1)
                        objCountry.Code = val;
                    if (i == 2)
                        objCountry.Name = val;
                    if (i == 3)
                        objCountry.ISO = val;
                }
                ListCountry.Add(objCountry);
            }
        }

        Command readVoiceGeoPermittedCountriesCommand;
        /// <summary>
        /// This method is called to fill the oject voiceGeoPermittedCountries with countries which are permitted to use mobile app voice feature
        /// </summary>
        public Command ReadVoiceGeoPermittedCountriesCommand =>
                readVoiceGeoPermittedCountriesCommand ?? (readVoiceGeoPermittedCountriesCommand = new Command(ExecuteReadVoiceGeoPermittedCountriesCommand));
        /// <summary>
        /// Fills VoiceGeoPermittedCountries from the service, but only when at least one country
        /// comes back, so an empty reply keeps the previous collection.
        /// </summary>
        async void ExecuteReadVoiceGeoPermittedCountriesCommand(object parameter)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            ReadVoiceGeoPermittedCountriesCommand.ChangeCanExecute();
            try
            {
                ObservableCollection<obCountry> _items = new ObservableCollection<obCountry>(await _DataService.ReadCallGeoPermittedCountries());
                if (_items != null && _items.Count > 0)
                {
                    VoiceGeoPermittedCountries = _items;
                }
            }
            catch (Exception objException) { }
            finally
            {
                IsBusy = false;
                ReadVoiceGeoPermittedCountriesCommand.ChangeCanExecute();
            }
        }

        Command loadVoiceGeoPermittedCountriesCommand;
        public Command LoadVoiceGeoPermittedCountriesCommand =>
                   loadVoiceGeoPermittedCountriesCommand ?? (loadVoiceGeoPermittedCountriesCommand = new Command(ExecuteLoadVoiceGeoPermittedCountriesCommand));
        /// <summary>
        /// Replaces the picker list with the service's permitted countries, copying Code, ISO and
        /// Name into Country objects, then selects India; with no "IN" entry the selection becomes
        /// null.
        /// </summary>
        async void ExecuteLoadVoiceGeoPermittedCountriesCommand(object parameter)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            LoadVoiceGeoPermittedCountriesCommand.ChangeCanExecute();
            try
            {
                ObservableCollection<obCountry> _items = new ObservableCollection<obCountry>(await _DataService.ReadCallGeoPermittedCountries());

                List<Country> objCountryList = new List<Country>();
                foreach (var item in _items)
                {
                    Country objCountry = new Country();
                    objCountry.Code = item.Code;
                    objCountry.ISO = item.ISO;
                    objCountry.Name = item.Name;
                    objCountryList.Add(objCountry);
                }
                // Assigning a new List raises the change notification, so the picker rebinds to
                // the converted countries.
                ListCountry = new List<Country>();
                ListCountry = objCountryList;
                SelectedCountry = ListCountry.FirstOrDefault(vm => vm.ISO == "IN");
            }
            catch (Exception objException) { }
            finally
            {
                IsBusy = false;
                LoadVoiceGeoPermittedCountriesCommand.ChangeCanExecute();
            }
        }
        /// <summary>
        /// Fixed picker list used when the caller asks for voice-permitted countries; the service
        /// read is not called on this path.
        /// </summary>
        private async void LoadVoiceGeoPermittedCountries()
        {
            try
            {
                ListCountry = new List<Country>()
                {
                    new Country()
                    {
                        Code = "+91",
                        ISO = "IN",
                        Name = "India"
                    },
                    new Country()
                    {
                        Code = "+1",
                        ISO = "US",
                        Name = "United States"
                    },
                    new Country()
                    {
                        Code = "+1",
                        ISO = "CA",
                        Name = "Canada"
                    }
                };
                // India is the default; the constructor may override this selection afterwards
                // from CatalogPhone.Country.
                SelectedCountry = ListCountry.FirstOrDefault(vm => vm.ISO == "IN");
            }
            catch (Exception objException) { objException.Message.ToString(); }
            finally
            {
                // Clears IsBusy even though this method never set it, since it is not guarded like
                // the commands.
                IsBusy = false;
            }
        }
        Command proceedAfterEnterPhoneNoCommand;
        /// <summary>
        /// This method is firstly called to check if phone no to whom otp has to be sent has the country code +91 or not
        /// If so then further panel will be visible to choose mode of sending otp otherwise the panel showing the phone no is visible
        /// </summary>
        public Command ProceedAfterEnterPhoneNoCommand =>
                   proceedAfterEnterPhoneNoCommand ?? (proceedAfterEnterPhoneNoCommand = new Command<object>(ExecuteProceedAfterEnterPhoneNoCommand));
        /// <summary>
        /// The argument is not used. A number is accepted when it is non-null and at least 10
        /// characters long; the country code then picks the next panel.
        /// </summary>
        async void ExecuteProceedAfterEnterPhoneNoCommand(object otpcommmodeid)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var blnIsInLK = false;
            var blnFlow = false;
            ProceedAfterEnterPhoneNoCommand.ChangeCanExecute();
            try
            {
                // A return inside try still runs finally, but blnFlow stays false there, so the
                // panels stay as they are.
                if (CatalogPhone.PhoneNoWoC == null)
                    return;
                // Together with the check above, this rejects any number shorter than 10
                // characters; for example "98765" stops here and "9876543210" passes.
                if (CatalogPhone.PhoneNoWoC == null || CatalogPhone.PhoneNoWoC.Length < 10)
                {
                    if (CatalogPhone.PhoneNoWoC != null && CatalogPhone.PhoneNoWoC.Length < 10)
                    {
                        return;
                    }
                }
                blnFlow = true;
                // Only "+91" leads to the delivery-mode panel; every other code goes straight to
                // the confirm-number panel.
                if (CatalogPhone.Country.Code == "+91")
                {
                    blnIsInLK = true;
                }
                else
                {
                    blnIsInLK = false;
                }
            }
            catch (Exception objException) { }
            finally
            {
                IsBusy = false;
                ProceedAfterEnterPhoneNoCommand.ChangeCanExecute();
                // Panel changes are made after IsBusy is cleared, so the next panel's commands are
                // usable as soon as it appears.
                if (blnFlow)
                {

                    if (blnIsInLK)
                    {
                        IsEnterPhoneNoPartVisible = false;
                        IsShowPhoneNoPartVisible = false;
                        IsConfirmOTPModePartVisible = true;
                        IsEnterOTPPartVisible = false;
                        SetTitle();
                    }
                    else
                    {
                        IsEnterPhoneNoPartVisible = false;
                        IsShowPhoneNoPartVisible = true;
                        IsConfirmOTPModePartVisible = false;
                        IsEnterOTPPartVisible = false;
                        SetTitle();
                    }
                }
            }
        }
        /// <summary>
        /// The first set flag, checked in this order, picks the title; if none is set the title is
        /// left unchanged.
        /// </summary>
        public async void SetTitle()
        {
            if (IsEnterPhoneNoPartVisible == true)
            {
                Title = "Enter Mobile No";
            }
            else if (IsShowPhoneNoPartVisible == true)
            {
                Title = "Confirm Mobile No";
            }
            else if (IsConfirmOTPModePartVisible == true)
            {
                Title = "Send OTP";
            }
            else if (IsEnterOTPPartVisible == true)
            {
                Title = "Verify OTP";
            }
        }

        Command onPhoneNoCheckedCommand;
        /// <summary>
        /// This method is called when phone no has been checked, it saves the phone no and goes on to the page directed on page load
        /// </summary>
        public Command OnPhoneNoCheckedCommand =>
                          onPhoneNoCheckedCommand ?? (onPhoneNoCheckedCommand = new Command(ExecuteOnPhoneNoCheckedCommand));
        /// <summary>
        /// Saves the phone and, when the service answers OK or Exist, navigates to the target
        /// chosen at construction, then removes the verification pages from the stack.
        /// </summary>
        async void ExecuteOnPhoneNoCheckedCommand(object inobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            OnPhoneNoCheckedCommand.ChangeCanExecute();
            PhoneOb objPhoneOb = new PhoneOb();
            try
            {
                objPhoneOb = await InsertPhoneNo();
                // Exist counts as success, so re-entering a number already on file still moves the
                // user on.
                if (objPhoneOb.ReturnStatus == ReturnStatus.OK || objPhoneOb.ReturnStatus == ReturnStatus.Exist)
                {
                    await GoToPageAsDirectedOnPageLoad();
                }
            }
            catch (Exception objException) { }
            finally
            {
                IsBusy = false;
                OnPhoneNoCheckedCommand.ChangeCanExecute();
                // This status check is repeated after IsBusy is cleared so the page removal runs
                // outside the try; if InsertPhoneNo throws, objPhoneOb is still the fresh PhoneOb
                // created above.
                if (objPhoneOb.ReturnStatus == ReturnStatus.OK || objPhoneOb.ReturnStatus == ReturnStatus.Exist)
                {
                    await ((RootPage)Application.Current.MainPage).RemoveVerifyPhoneNoPagesIfExist();
                }
            }
        }
        /// <summary>
        /// Applies the same 10-character rule as the other commands and returns an empty PhoneOb
        /// when the number is rejected, leaving the caller to judge by its ReturnStatus.
        /// </summary>
        private async Task<PhoneOb> InsertPhoneNo()
        {
            PhoneOb objPhoneOb = new PhoneOb();
            try
            {
                if (CatalogPhone.PhoneNoWoC == null)
                    return objPhoneOb;
                if (CatalogPhone.PhoneNoWoC == null || CatalogPhone.PhoneNoWoC.Length < 10)
                {
                    if (CatalogPhone.PhoneNoWoC != null && CatalogPhone.PhoneNoWoC.Length < 10)
                    {
                        return objPhoneOb;
                    }
                }
                // Only the ISO is taken from the picker here; Country.Code is expected to be set
                // already.
                CatalogPhone.Country.ISO = SelectedCountry.ISO;
                CatalogPhone.UserId = App.member.Id;
                PhoneOb retobj = new PhoneOb();
                retobj = await _DataService.InsertUserPhoneV1(CatalogPhone);
                // Copying Id and IsVerified back lets the OTP step skip sending a code when the
                // stored phone is already verified.
                if (retobj.ReturnStatus == ReturnStatus.OK || retobj.ReturnStatus == ReturnStatus.Exist)
                {
                    CatalogPhone.Id = retobj.Id;
                    CatalogPhone.IsVerified = retobj.IsVerified;
                }
                return retobj;
            }
            catch (Exception objException)
            {
                // Errors are passed up, so each caller's own catch decides what the user sees.
                throw objException;
            }
        }
        Command insertPhoneNoCommand;
        /// <summary>
        /// Firstly call to enter phone no 
        /// when user enters therir phone no then user is redirected to another panel where user sees phone no with a validate button
        /// </summary>
        public Command InsertPhoneNoCommand =>
                   insertPhoneNoCommand ?? (insertPhoneNoCommand = new Command<object>(ExecuteInsertPhoneNoCommand));
        /// <summary>
        /// Older insert path: saves the number via InsertUserPhone and, on OK or Exist, shows the
        /// confirm-number panel.
        /// </summary>
        async void ExecuteInsertPhoneNoCommand(object inobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var blnIsPhoneNoInserted = false;
            var blnIsPhoneNoAlreadyExist = false;
            InsertPhoneNoCommand.ChangeCanExecute();
            try
            {
                if (CatalogPhone.PhoneNoWoC == null)
                    return;
                if (CatalogPhone.PhoneNoWoC == null || CatalogPhone.PhoneNoWoC.Length < 10)
                {
                    if (CatalogPhone.PhoneNoWoC != null && CatalogPhone.PhoneNoWoC.Length < 10)
                    {
                        return;
                    }
                }
                PhoneOb objPhoneOb = new PhoneOb();
                // The full number joins CountryCode and PhoneNoWoC and then drops the plus sign;
                // for example "+91" and "9876543210" become "919876543210". Replace removes every
                // "+" in the string, not only the leading one.
                CatalogPhone.PhoneNo = CatalogPhone.CountryCode + CatalogPhone.PhoneNoWoC;
                if (CatalogPhone.PhoneNo.StartsWith("+"))
                {
                    CatalogPhone.PhoneNo = CatalogPhone.PhoneNo.Replace("+", "");
                }
                objPhoneOb = await _DataService.InsertUserPhone(CatalogPhone);
                if (objPhoneOb.ReturnStatus == ReturnStatus.OK)
                {
                    blnIsPhoneNoInserted = true;
                }
                else if (objPhoneOb.ReturnStatus == ReturnStatus.Exist)
                {
                    blnIsPhoneNoAlreadyExist = true;
                }
            }
            catch (Exception objException) { }
            finally
            {
                IsBusy = false;
                InsertPhoneNoCommand.ChangeCanExecute();
                if (blnIsPhoneNoInserted == true || blnIsPhoneNoAlreadyExist == true)
                {
                    IsEnterPhoneNoPartVisible = false;
                    IsShowPhoneNoPartVisible = true;
                    IsConfirmOTPModePartVisible = false;
                    IsEnterOTPPartVisible = false;
                    SetTitle();
                }
            }
        }
        Command sendOTPCommand;
        /// <summary>
        /// This method is to send otp to the phone no which has to be verified
        /// and on successful execution it redirects user to verify otp panel
        /// </summary>

        public Command SendOTPCommand =>
                    sendOTPCommand ?? (sendOTPCommand = new Command<object>(ExecuteSendOTPCommand));
        /// <summary>
        /// The argument is the delivery mode, converted with Convert.ToByte and cast to
        /// OTPCommMode, so a value of "1" selects mode 1; null or empty returns before IsBusy is
        /// touched.
        /// </summary>
        async void ExecuteSendOTPCommand(object otpcommmodeid)
        {
            if (IsBusy)
                return;
            if (otpcommmodeid == null || Convert.ToString(otpcommmodeid) == "")
                return;
            IsBusy = true;
            bool IsOTPSent = false;
            var blnRedirect = false;
            SendOTPCommand.ChangeCanExecute();
            try
            {
                PhoneOb retobj = new PhoneOb();
                // The phone is saved first so that its Id and verified state are current; a phone
                // already verified skips the OTP and goes straight to the target page.
                retobj = await InsertPhoneNo();
                if (retobj.ReturnStatus == ReturnStatus.OK || retobj.ReturnStatus == ReturnStatus.Exist)
                {
                    if (retobj.IsVerified == true)
                    {
                        blnRedirect = true;
                        await GoToPageAsDirectedOnPageLoad();
                    }
                    else
                    {
                        // The OTP request carries the member, the chosen mode, the country code,
                        // the ISO and the number without code, plus the app's site id.
                        obOTP objobOTP = new obOTP();
                        objobOTP.UserId = App.member.Id;
                        objobOTP.OTPCommMode = (OTPCommMode)Convert.ToByte(otpcommmodeid);
                        objobOTP.PhoneOb.Country.Code = CatalogPhone.Country.Code;
                        objobOTP.PhoneOb.PhoneNoWoC = CatalogPhone.PhoneNoWoC;
                        objobOTP.PhoneOb.Country.ISO = CatalogPhone.Country.ISO;
                        objobOTP.SiteId = App.SiteId;
                        GenObj objGenObj = new GenObj();
                        objGenObj = await _DataService.SendOTPNew(objobOTP);
                        if (objGenObj.ReturnStatus == ReturnStatus.OK)
                        {
                            // The list of phones that received an OTP is created on first use and
                            // shared through App.
                            if (App.PhonesWhereOTPIsSent == null)
                            {
                                App.PhonesWhereOTPIsSent = new List<OTPPhone>() { };
                            }
                            var objOTPPhone = new OTPPhone();
                            objOTPPhone.CountryCode = CatalogPhone.Country.Code;
                            objOTPPhone.PhoneNoWoC = CatalogPhone.PhoneNoWoC;
                            // Whether a repeat send adds a second entry depends on how OTPPhone
                            // defines equality, since a new instance is checked each time.
                            if (!App.PhonesWhereOTPIsSent.Contains(objOTPPhone))
                            {
                                App.PhonesWhereOTPIsSent.Add(objOTPPhone);
                            }
                            IsOTPSent = true;
                        }
                    }
                }
            }
            catch (Exception objException)
            {
                // Any failure in saving or sending shows this alert, and IsOTPSent stays false, so
                // the panel does not change.
                await Application.Current.MainPage.DisplayAlert("Send OTP", "The OTP could not be sent. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                SendOTPCommand.ChangeCanExecute();
                // Shows the OTP entry panel only after a successful send.
                if (IsOTPSent)
                {
                    IsEnterPhoneNoPartVisible = false;
                    IsConfirmOTPModePartVisible = false;
                    IsEnterOTPPartVisible = true;
                    IsShowPhoneNoPartVisible = false;
                    SetTitle();
                }
                // Removal runs only on the already-verified path, after navigation has happened
                // inside the try.
                if (blnRedirect)
                {
                    await ((RootPage)Application.Current.MainPage).RemoveVerifyPhoneNoPagesIfExist();
                }
            }
        }
         
        Command verifyOTPCommand;
        /// <summary>
        /// This method is to verify the otp sent to user and if verified then user is directed to page select phone no
        /// </summary>
        public Command VerifyOTPCommand =>
                   verifyOTPCommand ?? (verifyOTPCommand = new Command(ExecuteVerifyOTPCommand));
        /// <summary>
        /// Sends the typed code with the mode fixed to SMS; on OK the user goes on to the target
        /// page, otherwise IsOTPIncorrect shows the error.
        /// </summary>
        async void ExecuteVerifyOTPCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // Cleared before the call so an earlier error is hidden while the new code is checked.
            IsOTPIncorrect = false;
            bool IsOTPVerified = false;
            VerifyOTPCommand.ChangeCanExecute();
            try
            {
                obOTP objobOTP = new obOTP();
                objobOTP.UserId = App.member.Id;
                objobOTP.OTPCommMode = OTPCommMode.SMS;
                objobOTP.VerificationCode = VerificationCode;
                objobOTP.PhoneOb.Country.Code = CatalogPhone.Country.Code;
                objobOTP.PhoneOb.Country.ISO = CatalogPhone.Country.ISO;
                objobOTP.PhoneOb.PhoneNoWoC = CatalogPhone.PhoneNoWoC;
                // The request ends up carrying CatalogPhone itself, so the service sees its
                // current Id, country and number.
                objobOTP.PhoneOb = CatalogPhone;
                GenObj objGenObj = new GenObj();
                objGenObj = await _DataService.VerifyOTPV1(objobOTP);
                if (objGenObj.ReturnStatus == ReturnStatus.OK)
                {
                    IsOTPVerified = true;
                    IsOTPIncorrect = false;
                }
                else
                {
                    IsOTPVerified = false;
                    IsOTPIncorrect = true;
                }
            }              
            catch (Exception objException)
            {
                // A thrown exception shows this alert instead of the incorrect-code flag, which
                // stays false.
                await Application.Current.MainPage.DisplayAlert("Verify OTP", "The OTP could not be verified. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                VerifyOTPCommand.ChangeCanExecute();
                // Navigation follows only an OK answer and happens after IsBusy is cleared.
                if (IsOTPVerified)
                {
                    await GoToPageAsDirectedOnPageLoad();
                    await ((RootPage)Application.Current.MainPage).RemoveVerifyPhoneNoPagesIfExist();
                }
            }
        }
        /// <summary>
        /// Maps GoToPage to a redirect; None falls through both branches and navigates nowhere.
        /// </summary>
        private async Task GoToPageAsDirectedOnPageLoad()
        {
            if (GoToPage == GoToPageFromVerifyPhoneNoPage.SelectPhoneNoPage)
            {
                await RedirectToSelectPhoneNoPage();
            }
            else if (GoToPage == GoToPageFromVerifyPhoneNoPage.PhoneServiceStatusPage)
            {
                await RedirectToPhoneServiceStatusPage();
            }
        }
        /// <summary>
        /// Pushes the confirm page onto the Detail stack of the main MasterDetailPage, handing on
        /// the session object and this Navigation, then removes the verification pages; callers
        /// also run that removal afterwards, so on this path it happens twice in a row.
        /// </summary>
        private async Task RedirectToSelectPhoneNoPage()
        {
            await((Xamarin.Forms.MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new ConfirmPhoneNoPage() { BindingContext = new ConfirmPhoneNoViewModel(Navigation, SessionRequestObject) { Navigation = Navigation } });
            await ((RootPage)Application.Current.MainPage).RemoveVerifyPhoneNoPagesIfExist();
        }
        /// <summary>
        /// Removes any existing phone service status pages first, then pushes a new MyPhoneNosPage
        /// onto the Detail stack with this Navigation.
        /// </summary>
        private async Task RedirectToPhoneServiceStatusPage()
        {
            await ((RootPage)Application.Current.MainPage).RemovePhoneServiceStatusPagesIfExist();
            await ((Xamarin.Forms.MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new MyPhoneNosPage() { BindingContext = new MyPhoneNosViewModel() { Navigation = Navigation } });
        }
    }
}
