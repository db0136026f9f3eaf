/*
 * Manages the signed-in member's phone numbers and decides whether the phone service is active.
 * Reading the numbers triggers reading the countries where calls are permitted, and that in turn
 * triggers a status update. The update marks the service active when a verified number matches a
 * permitted country. Insert, delete and verify commands change the list, recompute the derived
 * flags and call the status update again. The entry and verification pages get this view model as
 * their parent and hand new numbers back through OnValueReceivedFromPushedPage. Every command
 * returns at once while IsBusy is set, so chained commands run only from a finally block, after
 * IsBusy has been cleared.
 */
using System;
using Xamarin.Forms;
using BraroVan.Pages;
using System.Collections.ObjectModel;
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using System.Collections.Generic;
using System.Linq;
using BraroVan.Services;
using System.Threading.Tasks;
using BraroVan.ViewModels.Base;
using BraroVan.Pages.Phone;
using BraroVan.ViewModels.Splash;

namespace BraroVan.ViewModels
{
    /// <summary>
    /// Backs the phone-number page. The boolean flags below are derived from UserPhones and the
    /// country list, and each command that changes either one recomputes them.
    /// </summary>
    public class MyPhoneNosViewModel : BaseViewModel
    {
        public string Name
        {
            get { return "My Phone Nos"; }
        }

        /// <summary>
        /// Holds the list the page binds to. It is replaced when numbers are read, and changed in
        /// place when numbers are inserted or deleted.
        /// </summary>
        private ObservableCollection<PhoneOb> _UserPhones;

        public ObservableCollection<PhoneOb> UserPhones
        {
            get { return _UserPhones; }
            set { _UserPhones = value; OnPropertyChanged("UserPhones"); }
        }

        /// <summary>
        /// True when at least one number in UserPhones has IsVerified set.
        /// </summary>
        private bool isOnePhoneNoVerified;

        public bool IsOnePhoneNoVerified
        {
            get { return isOnePhoneNoVerified; }
            set { isOnePhoneNoVerified = value; OnPropertyChanged("IsOnePhoneNoVerified"); }
        }

        private bool isUserPhonesCountMoreThanZero;

        public bool IsUserPhonesCountMoreThanZero
        {
            get { return isUserPhonesCountMoreThanZero; }
            set { isUserPhonesCountMoreThanZero = value; OnPropertyChanged("IsUserPhonesCountMoreThanZero"); }
        }

        /// <summary>
        /// True when the list holds three or more numbers.
        /// </summary>
        private bool userPhoneCountMoreThanOrEqualTo3;

        public bool UserPhoneCountMoreThanOrEqualTo3
        {
            get { return userPhoneCountMoreThanOrEqualTo3; }
            set { userPhoneCountMoreThanOrEqualTo3 = value; OnPropertyChanged("UserPhoneCountMoreThanOrEqualTo3"); }
        }

        /// <summary>
        /// Set when a read of the phone numbers completes. The read command checks this flag to
        /// decide whether to go on to read the countries.
        /// </summary>
        private bool isUserPhoneNosFetched;

        public bool IsUserPhoneNosFetched
        {
            get { return isUserPhoneNosFetched; }
            set { isUserPhoneNosFetched = value; OnPropertyChanged("IsUserPhoneNosFetched"); }
        }

        /// <summary>
        /// Countries where voice calls are permitted. A phone is matched against them by country
        /// code and ISO.
        /// </summary>
        private ObservableCollection<obCountry> voiceGeoPermittedCountries;

        public ObservableCollection<obCountry> VoiceGeoPermittedCountries
        {
            get { return voiceGeoPermittedCountries; }
            set { voiceGeoPermittedCountries = value; OnPropertyChanged("VoiceGeoPermittedCountries"); }
        }

        /// <summary>
        /// Set only after the server accepts a status update.
        /// </summary>
        private bool isPhoneServiceStatusUpdated;

        public bool IsPhoneServiceStatusUpdated
        {
            get { return isPhoneServiceStatusUpdated; }
            set { isPhoneServiceStatusUpdated = value; OnPropertyChanged("IsPhoneServiceStatusUpdated"); }
        }

        /// <summary>
        /// Holds the last status the server accepted: true when a verified number falls in a
        /// permitted country.
        /// </summary>
        private bool isPhoneServiceActivated;

        public bool IsPhoneServiceActivated
        {
            get { return isPhoneServiceActivated; }
            set { isPhoneServiceActivated = value; OnPropertyChanged("IsPhoneServiceActivated"); }
        }

        public EventAggregator eventAggregator;
        IDataService _DataService;

        /// <summary>
        /// Both constructors pass a null page and navigation to the base and then start the load
        /// through OnViewModelInit.
        /// </summary>
        public MyPhoneNosViewModel(EventAggregator eventAggregator, MainViewIconVisibility mainViewIconVisibility) : base(page: null, navigation: null)
        {
            this.eventAggregator = eventAggregator;
            OnViewModelInit();
        }

        public MyPhoneNosViewModel() : base(page: null, navigation: null)
        {
            OnViewModelInit();
        }

        /// <summary>
        /// Resets the list and flags, creates the data service and starts the read chain.
        /// </summary>
        public void OnViewModelInit()
        {
            Title = "Phone Service Status";
            UserPhones = new ObservableCollection<PhoneOb>();
            IsOnePhoneNoVerified = false;
            IsUserPhonesCountMoreThanZero = false;
            // The data service must exist before the read command runs, because that command uses
            // it straight away.
            _DataService = new DataService();
            // The read handler is async void, so this call returns at its first await and the
            // constructor does not wait for the load.
            ReadPhonesNosCommand.Execute(null);
        }

        /// <summary>
        /// Clears both service-status flags.
        /// </summary>
        private async void InitializePhoneServiceStatusOnPageLoadOrDelete()
        {
            IsPhoneServiceStatusUpdated = false;
            IsPhoneServiceActivated = false;
        }

        #region Read Phone Nos

        private Command readPhoneNosCommand;
        public Command ReadPhonesNosCommand
        {
            get { return readPhoneNosCommand ?? (readPhoneNosCommand = new Command(async param => ExecuteReadPhoneNosCommand(param))); }
        }

        /// <summary>
        /// Loads the member's numbers, adds a missing "+" prefix to each, sets the derived flags
        /// and then chains to the country read.
        /// </summary>
        async void ExecuteReadPhoneNosCommand(object incommandobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            ReadPhonesNosCommand.ChangeCanExecute();
            try
            {
                // The request carries a Member that has only the signed-in member's Id set.
                var _member = new Member { Id = App.member.Id };

                var _UserPhones = new ObservableCollection<PhoneOb>(await _DataService.ReadUserPhoneNos(_member));

                if (_UserPhones != null)
                    IsUserPhoneNosFetched = true;

                // The flags in this method are only ever set to true. For example, if a later read
                // returns two numbers, a count flag already set by an earlier read of three
                // numbers stays true.
                if (_UserPhones.Count >= 3)
                    UserPhoneCountMoreThanOrEqualTo3 = true;

                // An empty result leaves the existing UserPhones collection in place.
                if (_UserPhones.Count > 0)
                {
                    IsUserPhonesCountMoreThanZero = true;

                    foreach (var userphone in _UserPhones)
                    {
                        // Normalizes the number to a leading "+": "12345" becomes "+12345", while
                        // "+12345" is left as it is.
                        if (!userphone.PhoneNo.StartsWith("+"))
                            userphone.PhoneNo = "+" + userphone.PhoneNo;

                        if (userphone.IsVerified)
                        {
                            if (!IsOnePhoneNoVerified)
                                IsOnePhoneNoVerified = true;
                        }
                    }
                    // The list is built and edited in full before it is assigned, so the page
                    // receives a single property change.
                    UserPhones = _UserPhones;
                }
            }
            catch (Exception)
            {
                await App.Current.MainPage.DisplayAlert("Error", "Your phone numbers could not be loaded. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                ReadPhonesNosCommand.ChangeCanExecute();

                // This runs after IsBusy has been cleared, so the country command is not rejected
                // by its own busy check. Because IsUserPhoneNosFetched is never reset, every read
                // after the first successful one also chains.
                if (IsUserPhoneNosFetched)
                    ReadVoiceGeoPermittedCountriesCommand.Execute(null);
            }
        }

        /// <summary>
        /// Works like ExecuteReadPhoneNosCommand but can be awaited. It does not call
        /// ChangeCanExecute and does not chain to the country read.
        /// </summary>
        async Task ReadPhoneNos(object incommandobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            try
            {
                var _member = new Member { Id = App.member.Id };

                var _UserPhones = new ObservableCollection<PhoneOb>(await _DataService.ReadUserPhoneNos(_member));

                if (_UserPhones != null)
                    IsUserPhoneNosFetched = true;

                if (_UserPhones.Count >= 3)
                    UserPhoneCountMoreThanOrEqualTo3 = true;

                if (_UserPhones.Count > 0)
                {
                    IsUserPhonesCountMoreThanZero = true;

                    foreach (var userphone in _UserPhones)
                    {
                        if (!userphone.PhoneNo.StartsWith("+"))
                            userphone.PhoneNo = "+" + userphone.PhoneNo;

                        if (userphone.IsVerified)
                        {
                            if (!IsOnePhoneNoVerified)
                                IsOnePhoneNoVerified = true;
                        }
                    }
                    UserPhones = _UserPhones;
                }
            }
            catch (Exception)
            {
                await App.Current.MainPage.DisplayAlert("Error", "Your phone numbers could not be loaded. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion


        #region Read Permitted Countries

        private Command readVoiceGeoPermittedCountriesCommand;
        public Command ReadVoiceGeoPermittedCountriesCommand
        {
            get { return readVoiceGeoPermittedCountriesCommand ?? (readVoiceGeoPermittedCountriesCommand = new Command(async param => ExecuteReadVoiceGeoPermittedCountriesCommand(param))); }
        }

        /// <summary>
        /// Fetches the permitted countries and, if the fetch completed, chains to the status
        /// update. Any exception is swallowed, and then no update follows.
        /// </summary>
        async void ExecuteReadVoiceGeoPermittedCountriesCommand(object parameter)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            // Stays false when the service call throws, which stops the status update from
            // running.
            bool IsVoiceGeoPermittedCountriesFetched = false;

            ReadVoiceGeoPermittedCountriesCommand.ChangeCanExecute();

            try
            {
                var _VoiceGeoPermittedCountries = new ObservableCollection<obCountry>(await _DataService.ReadCallGeoPermittedCountries());

                if (_VoiceGeoPermittedCountries != null)
                    IsVoiceGeoPermittedCountriesFetched = true;

                // An empty result keeps the previous country list, but the status update still
                // runs against it.
                if (_VoiceGeoPermittedCountries != null && _VoiceGeoPermittedCountries.Count > 0)
                    VoiceGeoPermittedCountries = _VoiceGeoPermittedCountries;
            }
            catch (Exception) { }
            finally
            {
                IsBusy = false;
                ReadVoiceGeoPermittedCountriesCommand.ChangeCanExecute();

                // Like the read chain, this is called after IsBusy is cleared, so the update
                // command can start.
                if (IsVoiceGeoPermittedCountriesFetched)
                    UpdatePhoneServiceStatusCommand.Execute(null);
            }
        }

        /// <summary>
        /// Awaitable form of the country read. It does not call ChangeCanExecute, but it chains to
        /// the status update in the same way.
        /// </summary>
        async Task ReadVoiceGeoPermittedCountries(object parameter)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            bool IsVoiceGeoPermittedCountriesFetched = false;

            try
            {
                var _VoiceGeoPermittedCountries = new ObservableCollection<obCountry>(await _DataService.ReadCallGeoPermittedCountries());

                if (_VoiceGeoPermittedCountries != null)
                    IsVoiceGeoPermittedCountriesFetched = true;

                if (_VoiceGeoPermittedCountries != null && _VoiceGeoPermittedCountries.Count > 0)
                    VoiceGeoPermittedCountries = _VoiceGeoPermittedCountries;
            }
            catch (Exception) { }
            finally
            {
                IsBusy = false;

                if (IsVoiceGeoPermittedCountriesFetched)
                    UpdatePhoneServiceStatusCommand.Execute(null);
            }
        }

        #endregion


        #region AddYourNumberCommand
        private Command addNewNumberCommand;
        public Command AddNewNumberCommand
        {
            get { return addNewNumberCommand ?? (addNewNumberCommand = new Command(ExecuteAddNewNumberCommand)); }
        }

        /// <summary>
        /// Opens the page for entering a number. That page later sends the entered PhoneOb back
        /// through OnValueReceivedFromPushedPage.
        /// </summary>
        async void ExecuteAddNewNumberCommand(object incommandobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            AddNewNumberCommand.ChangeCanExecute();
            try
            {
                await RedirectToEnterPhoneNoPage();
            }
            catch (Exception) { }
            finally
            {
                IsBusy = false;
                AddNewNumberCommand.ChangeCanExecute();
            }
        }

        #endregion


        #region VerifyNumberCommand
        private Command verifyNumberCommand;
        public Command VerifyNumberCommand
        {
            get { return verifyNumberCommand ?? (verifyNumberCommand = new Command(ExecuteVerifyNumberCommand)); }
        }

        /// <summary>
        /// Sends an unverified number to the verification page. Numbers that are already verified
        /// are ignored.
        /// </summary>
        async void ExecuteVerifyNumberCommand(object inobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            VerifyNumberCommand.ChangeCanExecute();
            try
            {
                // The command parameter must be a PhoneOb. Any other value throws, and the empty
                // catch swallows the exception.
                var UnverifiedPhone = (PhoneOb)inobj;

                if (!UnverifiedPhone.IsVerified)
                {
                    // The verification page gets a Member that holds only the Id and this single
                    // phone.
                    var tempMem = new Member { Id = App.member.Id };
                    tempMem.Phones.Add(UnverifiedPhone);
                    await RedirectToVerifyMobilePage(tempMem);
                }
            }
            catch (Exception) { }
            finally
            {
                IsBusy = false;
                VerifyNumberCommand.ChangeCanExecute();
            }
        }

        #endregion


        #region DeleteNumberCommand
        private Command deleteNumberCommand;
        public Command DeleteNumberCommand
        {
            get { return deleteNumberCommand ?? (deleteNumberCommand = new Command(ExecuteDeleteNumberCommand)); }
        }

        /// <summary>
        /// Asks the user to confirm, deletes the number on the server, removes it from the list on
        /// success, recomputes the flags and then refreshes the service status.
        /// </summary>
        async void ExecuteDeleteNumberCommand(object inobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            bool blnIsPhoneNoDeleted = false;

            DeleteNumberCommand.ChangeCanExecute();
            try
            {
                bool answer = await Application.Current.MainPage.DisplayAlert("Confirm !!", "Are you sure you want to delete this number?", "Yes", "No");
                // Returning here still runs the finally block. Because blnIsPhoneNoDeleted is
                // still false, no status update follows.
                if (!answer)
                    return;

                var _phoneToDelete = (PhoneOb)inobj;
                var genobj = new GenObj();
                genobj = await _DataService.DeleteUserPhone(_phoneToDelete);

                // The number is removed from the list only when the server reports Success. For
                // example, if three numbers remain two, UserPhoneCountMoreThanOrEqualTo3 becomes
                // false.
                if (genobj.ReturnStatus == ReturnStatus.Success)
                {
                    UserPhones.Remove(_phoneToDelete);

                    if (UserPhones.Count >= 3)
                        UserPhoneCountMoreThanOrEqualTo3 = true;
                    else
                        UserPhoneCountMoreThanOrEqualTo3 = false;
                }

                // This flag is set whatever status the delete returned, so the status update runs
                // whenever the user confirmed and the call did not throw.
                blnIsPhoneNoDeleted = true;

                if (UserPhones.Count > 0)
                {
                    IsUserPhonesCountMoreThanZero = true;
                    // The flag is reset before the loop so that it turns true only if a verified
                    // number is still in the list.
                    IsOnePhoneNoVerified = false;

                    foreach (var phone in UserPhones)
                    {
                        if (phone.IsVerified)
                        {
                            if (!IsOnePhoneNoVerified)
                                IsOnePhoneNoVerified = true;
                        }
                    }
                }
                else
                {
                    IsUserPhonesCountMoreThanZero = false;
                    IsOnePhoneNoVerified = false;
                }
            }
            catch (Exception) { }
            finally
            {
                IsBusy = false;
                DeleteNumberCommand.ChangeCanExecute();

                if (blnIsPhoneNoDeleted)
                    UpdatePhoneServiceStatusCommand.Execute(null);
            }
        }

        #endregion


        #region UpdatePhoneServiceStatusCommand

        private Command updatePhoneServiceStatusCommand;
        public Command UpdatePhoneServiceStatusCommand
        {
            get { return updatePhoneServiceStatusCommand ?? (updatePhoneServiceStatusCommand = new Command(ExecuteUpdatePhoneServiceStatusCommand)); }
        }

        /// <summary>
        /// Works out whether any verified number lies in a permitted country, sends that result to
        /// the server and stores it locally if the server accepts it.
        /// </summary>
        async void ExecuteUpdatePhoneServiceStatusCommand(object parameter)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            // Stays false when the list is empty or no verified number matches, so the server is
            // then sent an inactive status.
            bool HasUserGotVerifiedPhoneNoInCountryList = false;

            UpdatePhoneServiceStatusCommand.ChangeCanExecute();

            try
            {
                // Check
                if (UserPhones.Count > 0)
                {
                    foreach (var item in UserPhones)
                    {
                        // skip once a permitted verified phone has been found
                        if (!HasUserGotVerifiedPhoneNoInCountryList)
                        {
                            // if one of the verified phone matches among countries object that would mean phone permitted for call
                            if (item.IsVerified)
                            {
                                // A match needs both Code to equal the phone's CountryCode and ISO
                                // to equal its ISO. If the country list was never loaded, the
                                // null-conditional call gives null and the phone counts as not
                                // permitted.
                                var Country = VoiceGeoPermittedCountries?.FirstOrDefault(vm => vm.Code == item.CountryCode && vm.ISO == item.ISO);
                                if (Country != null)
                                    HasUserGotVerifiedPhoneNoInCountryList = true;
                            }
                        }
                    }
                }

                // Update
                obPhoneServiceStatus objPhoneServiceStatus = new obPhoneServiceStatus();
                // Example: one verified phone whose CountryCode and ISO match a permitted country
                // gives true. If the only matching phone is unverified, the result is false.
                objPhoneServiceStatus.PhoneServiceStatus = HasUserGotVerifiedPhoneNoInCountryList;
                objPhoneServiceStatus.UserId = App.member.Id;

                var obPSS = await _DataService.UpdatePhoneServiceStatus(objPhoneServiceStatus);

                // When the server rejects the update or returns null, both local status flags keep
                // their previous values.
                if (obPSS != null && obPSS.ReturnStatus == ReturnStatus.Success)
                {
                    IsPhoneServiceStatusUpdated = true;
                    IsPhoneServiceActivated = objPhoneServiceStatus.PhoneServiceStatus;
                }
            }
            catch (Exception) { }
            finally
            {
                IsBusy = false;
                UpdatePhoneServiceStatusCommand.ChangeCanExecute();
            }
        }

        #endregion


        #region InsertNumberCommand

        private Command insertNumberCommand;
        /// <summary>
        /// Receives PhoneOb values from OnValueReceivedFromPushedPage. It is built as
        /// Command&lt;PhoneOb&gt;, so the parameter reaches the handler already typed.
        /// </summary>
        public Command InsertNumberCommand
        {
            get { return insertNumberCommand ?? (insertNumberCommand = new Command<PhoneOb>(async (inobj) => ExecuteInsertNumberCommand(inobj))); }
        }

        /// <summary>
        /// Decides whether a number coming back from the entry or verification page is sent for
        /// verification, inserted on the server or matched to an existing entry. The finally block
        /// then updates the list and the flags.
        /// </summary>
        async void ExecuteInsertNumberCommand(PhoneOb inobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            // The finally block reads these three flags to decide how to change UserPhones,
            // because several paths leave the try block through a return.
            bool blnIsPhoneNoInserted = false;
            bool blnIsPhoneNoAlreadyExistInDB = false;
            bool IsNoExistsInUserPhonesList = false;

            InsertNumberCommand.ChangeCanExecute();
            try
            {
                if (!inobj.IsVerified)
                {
                    // A number already in the list is matched by Country.Code and PhoneNoWoC. If
                    // that existing entry is verified, the incoming number takes over its verified
                    // state.
                    var isPhoneNoExistInCurrentList = UserPhones.FirstOrDefault(vm => vm.Country.Code == inobj.Country.Code && vm.PhoneNoWoC == inobj.PhoneNoWoC);
                    if (isPhoneNoExistInCurrentList != null)
                    {
                        IsNoExistsInUserPhonesList = true;
                        if (isPhoneNoExistInCurrentList.IsVerified)
                            inobj.IsVerified = true;
                    }
                }
                else if (inobj.IsVerified)
                {
                    // A verified number that is already listed marks the existing entry as
                    // verified, so the list reflects the verification.
                    var isPhoneNoExistInCurrentList = UserPhones.FirstOrDefault(vm => vm.Country.Code == inobj.Country.Code && vm.PhoneNoWoC == inobj.PhoneNoWoC);
                    if (isPhoneNoExistInCurrentList == null)
                    {
                        IsNoExistsInUserPhonesList = false;
                    }
                    else
                    {
                        IsNoExistsInUserPhonesList = true;
                        if (!isPhoneNoExistInCurrentList.IsVerified)
                            isPhoneNoExistInCurrentList.IsVerified = true;
                    }
                }

                // Example: an unverified number with no verified match goes to the verification
                // page and leaves here. The finally block then changes nothing, because none of
                // its flags is set.
                if (!inobj.IsVerified)
                {
                    var tempMem = new Member { Id = App.member.Id };
                    tempMem.Phones.Add(inobj);
                    await RedirectToVerifyMobilePage(tempMem);
                    return;
                }
                else if (inobj.IsVerified)
                {
                    // A verified number that is already in the list is not sent to the server. It
                    // is treated as already existing, so the finally block only refreshes the list
                    // and the flags.
                    if (IsNoExistsInUserPhonesList)
                    {
                        blnIsPhoneNoAlreadyExistInDB = true;
                        return;
                    }
                }

                // Only a verified number that is not in the list reaches the server insert.
                if (inobj.IsVerified && !IsNoExistsInUserPhonesList)
                {
                    var _resultPhone = await _DataService.InsertUserPhoneV1(inobj);

                    // On Success the number is added in the finally block. On Duplicate the server
                    // already has it, and because it is missing from the local list it is added as
                    // well. Any other status leaves the list unchanged.
                    if (_resultPhone.ReturnStatus == ReturnStatus.Success)
                    {
                        blnIsPhoneNoAlreadyExistInDB = false;
                        blnIsPhoneNoInserted = true;
                        return;
                    }
                    else if (_resultPhone.ReturnStatus == ReturnStatus.Duplicate)
                        blnIsPhoneNoAlreadyExistInDB = true;
                }
            }
            catch (Exception)
            {
                // Shown only when an exception is thrown. A status that is neither Success nor
                // Duplicate ends silently.
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to add this number. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                InsertNumberCommand.ChangeCanExecute();

                if (blnIsPhoneNoInserted)
                {
                    UserPhones.Add(inobj);
                }
                else if (blnIsPhoneNoAlreadyExistInDB)
                {
                    // Being in the server but not in the local list leads to an add. Being in both
                    // only raises a change notification, so bindings pick up the IsVerified value
                    // changed above.
                    if (!IsNoExistsInUserPhonesList)
                    {
                        UserPhones.Add(inobj);
                    }
                    else if (IsNoExistsInUserPhonesList)
                    {
                        OnPropertyChanged("UserPhones");
                    }
                }

                // The flags are recomputed from the whole list, then the service status is sent
                // again. This runs after IsBusy has been cleared, so the update command is not
                // rejected.
                if (blnIsPhoneNoInserted || blnIsPhoneNoAlreadyExistInDB)
                {
                    IsUserPhonesCountMoreThanZero = UserPhones.Count > 0;
                    UserPhoneCountMoreThanOrEqualTo3 = UserPhones.Count >= 3;
                    IsOnePhoneNoVerified = UserPhones.Any(p => p.IsVerified);
                    UpdatePhoneServiceStatusCommand.Execute(null);
                }
            }
        }

        #endregion


        /// <summary>
        /// Pushes the entry page, passing this view model as its parent. A MasterDetailPage uses
        /// its Detail stack, and a CRMNavigationPage uses its own navigation. Any other main page
        /// results in no navigation.
        /// </summary>
        async Task RedirectToEnterPhoneNoPage()
        {
            if (Application.Current.MainPage is MasterDetailPage)
            {
                await (Application.Current.MainPage as MasterDetailPage).Detail.Navigation.PushAsync
                (
                    new EnterPhoneNoPage { BindingContext = new EnterPhoneNoViewModel(_parentViewModel: this) { Navigation = this.Navigation } }
               );
            }
            else if (Application.Current.MainPage is CRMNavigationPage)
            {
                await (Application.Current.MainPage as CRMNavigationPage).Navigation.PushAsync
                (
                    new EnterPhoneNoPage { BindingContext = new EnterPhoneNoViewModel(_parentViewModel: this) { Navigation = this.Navigation } }
               );
            }
        }

        /// <summary>
        /// Takes the PhoneOb handed back by a pushed page and runs the insert command on a one-shot
        /// 50 ms timer instead of running it inline. Values of any other type are ignored.
        /// </summary>
        public override async void OnValueReceivedFromPushedPage(object inObj)
        {
            PhoneOb tempObj;

            if (inObj is PhoneOb)
            {
                tempObj = (PhoneOb)inObj;
                if (tempObj.IsVerified)
                {
                    Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
                    {
                        InsertNumberCommand.Execute(tempObj);
                        // Returning false stops the timer, so the insert runs only once.
                        return false;
                    });
                }
                else if (!tempObj.IsVerified)
                {
                    Device.StartTimer(TimeSpan.FromMilliseconds(50), () =>
                    {
                        InsertNumberCommand.Execute(tempObj);
                        return false;
                    });
                }
            }
        }

        /// <summary>
        /// Pushes the verification page with the given Member and this view model as its parent,
        /// choosing the navigation stack by the type of the main page in the same way as
        /// RedirectToEnterPhoneNoPage.
        /// </summary>
        public async Task RedirectToVerifyMobilePage(Member _member)
        {
            if (Application.Current.MainPage is MasterDetailPage)
            {
                await
                    (Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync
                        (
                            new VerifyMobilePage { BindingContext = new VerifyMobileViewModel(_member, this) { Navigation = this.Navigation } }
                    );
            }

            else if (Application.Current.MainPage is CRMNavigationPage)
            {
                await (Application.Current.MainPage as CRMNavigationPage).Navigation.PushAsync
                    (
                        new VerifyMobilePage { BindingContext = new VerifyMobileViewModel(_member, this) { Navigation = this.Navigation } }
                    );
            }
        }
    }
}
