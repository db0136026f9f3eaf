/*
 * Lets the signed-in member pick one of their saved phone numbers for a session request, add a
 * different number, or delete one. Construction at once runs the read command, which loads the
 * numbers through the data service, adds a leading "+" where it is missing, and sets the flags the
 * page binds to. Choosing a number stores it on the shared SessionRequestObject and pushes the
 * session provider page onto the Detail stack of the main MasterDetailPage. An empty list, or a
 * request for a different number, pushes the phone entry and verification page instead. All four
 * commands check the base IsBusy flag and drop calls made while another is running.
 */
using BraroVan.classes;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Call;
using BraroVan.Services;
using BraroVan.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BraroVan.ViewModels
{
    public class ConfirmPhoneNoViewModel : BaseViewModel
    {
        private ObservableCollection<PhoneOb> _UserPhones;
        private Member catalogMember;
        private SessionRequestObject sessionRequestObject;
        private bool userPhoneCountMoreThanOrEqualTo3;
        private bool isUserPhoneNosFetched;
        private bool isUserPhonesCountZero;
        private EventAggregator eventAggregator;
        private readonly IDataService _DataService;

        public string Name => "Confirm Phone No";

        public ConfirmPhoneNoViewModel(INavigation navigation, SessionRequestObject sessionreqobj) : base(navigation, null)
        {
            Navigation = navigation;
            Title = "Confirm Phone No";
            SessionRequestObject = sessionreqobj;
            UserPhones = new ObservableCollection<PhoneOb>();
            _DataService = new DataService();
            CatalogMember = new Member();
            // Only the Id is copied from App.member; the read command builds its own Member the
            // same way.
            CatalogMember.Id = App.member.Id;
            // The load is async void and not awaited, so the constructor returns before the
            // numbers arrive and the page picks up results through change notifications.
            ReadPhonesNosCommand.Execute(null);

        }

        public ObservableCollection<PhoneOb> UserPhones
        {
            get { return _UserPhones; }
            set { _UserPhones = value; OnPropertyChanged("UserPhones"); }
        }

        public Member CatalogMember
        {
            get { return catalogMember; }
            set { catalogMember = value; OnPropertyChanged("CatalogMember"); }
        }

        /// <summary>
        /// Raises no change notification. The same instance is handed to each next page's view
        /// model, so InitiatorPhone set on selection reaches the session provider page.
        /// </summary>
        public SessionRequestObject SessionRequestObject
        {
            get
            {
                return sessionRequestObject;
            }
            set
            {
                sessionRequestObject = value;
            }
        }

        /// <summary>
        /// Set true on load when there are three or more numbers, and recomputed after each
        /// successful delete.
        /// </summary>
        public bool UserPhoneCountMoreThanOrEqualTo3
        {
            get
            {
                return userPhoneCountMoreThanOrEqualTo3;
            }

            set
            {
                userPhoneCountMoreThanOrEqualTo3 = value;
                OnPropertyChanged("UserPhoneCountMoreThanOrEqualTo3");
            }
        }

        public bool IsUserPhoneNosFetched
        {
            get
            {
                return isUserPhoneNosFetched;
            }

            set
            {
                isUserPhoneNosFetched = value;
                OnPropertyChanged("IsUserPhoneNosFetched");
            }
        }

        public bool IsUserPhonesCountZero
        {
            get
            {
                return isUserPhonesCountZero;
            }

            set
            {
                isUserPhonesCountZero = value;
                OnPropertyChanged("IsUserPhonesCountZero");
            }
        }

        #region Commands

        Command readPhoneNosCommand;
        /// <summary>
        /// Built once on first access. No canExecute delegate is given, so the ChangeCanExecute
        /// calls only raise CanExecuteChanged; the IsBusy check is what actually blocks re-entry.
        /// </summary>
        public Command ReadPhonesNosCommand => readPhoneNosCommand ?? (readPhoneNosCommand = new Command<object>(ExecuteReadPhoneNosCommand));
        private async void ExecuteReadPhoneNosCommand(object incommandobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            bool blnIsCountPhoneNosZero = false;
            bool IsImplemented = false;
            ReadPhonesNosCommand.ChangeCanExecute();
            try
            {
                Models.Member m = new Models.Member();
                m.Id = App.member.Id;
                // The local shadows the field, so the bound UserPhones only changes at the
                // assignment further down. A null result from the service throws here and lands in
                // the catch with IsImplemented still false.
                ObservableCollection<PhoneOb> _UserPhones = new ObservableCollection<PhoneOb>(await _DataService.ReadUserPhoneNos(m));
                // Marks a completed fetch. The finally block relies on it so a failed load shows
                // the error alert but never redirects.
                IsImplemented = true;

                if (_UserPhones != null)
                {
                    IsUserPhoneNosFetched = true;
                }

                // Only ever set true here, never reset on a later reload.
                if (_UserPhones.Count >= 3)
                {
                    this.UserPhoneCountMoreThanOrEqualTo3 = true;
                }


                if (_UserPhones.Count > 0)
                {
                    foreach (PhoneOb p in _UserPhones)
                    {
                        // For example "12345" becomes "+12345", while "+12345" is left as is.
                        if (!p.PhoneNo.StartsWith("+"))
                        {
                            p.PhoneNo = "+" + p.PhoneNo;
                        }
                    }
                    blnIsCountPhoneNosZero = false;
                    UserPhones = _UserPhones;
                }
                else
                {
                    blnIsCountPhoneNosZero = true;
                }
                // Tests the bound collection rather than the local one. An empty result never
                // replaces the property, so the count is zero only if the earlier collection was
                // empty, as it is after construction.
                if (UserPhones.Count == 0)
                {
                    IsUserPhonesCountZero = true;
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

                // The redirect runs after IsBusy is cleared. With no saved numbers the user goes
                // straight to number entry, and passing true removes the select-phone pages behind
                // it.
                if (IsImplemented)
                {
                    if (blnIsCountPhoneNosZero)
                    {
                        string headingmessage = "Enter the mobile number where you want to receive call. Your number will be kept private and nobody will be able to see your number. ";
                        RedirectToEnterAndVerifyPhoneNoPage(true, headingmessage);
                    }
                }


            }
        }

        Command onPhoneNoSelectedCommand;
        public Command OnPhoneNoSelectedCommand => onPhoneNoSelectedCommand ?? (onPhoneNoSelectedCommand = new Command<object>(ExecuteOnPhoneNoSelectedCommand));
        private async void ExecuteOnPhoneNoSelectedCommand(object incommandobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            OnPhoneNoSelectedCommand.ChangeCanExecute();
            try
            {
                // A parameter that is not a PhoneOb throws here and is silently swallowed. The
                // finally block still runs and removes the select-phone pages.
                PhoneOb selectedPhoneOb = (PhoneOb)incommandobj;
                this.SessionRequestObject.InitiatorPhone = selectedPhoneOb;
                RedirectToSessionProviderPage();
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                OnPhoneNoSelectedCommand.ChangeCanExecute();
                // RedirectToSessionProviderPage is async void, so this removal runs without
                // waiting for the push to finish.
                RootPage pp = (RootPage)App.Current.MainPage;
                pp.RemoveSelectPhoneNoPagesIfExist();
            }
        }

        Command useDifferentNumberCommand;
        public Command UseDifferentNumberCommand => useDifferentNumberCommand ?? (useDifferentNumberCommand = new Command<object>(ExecuteUseDifferentNumberCommand));
        private async void ExecuteUseDifferentNumberCommand(object incommandobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            UseDifferentNumberCommand.ChangeCanExecute();
            try
            {
                string headingmessage = "Enter the mobile number where you want to receive call. Your number will be kept private and nobody will be able to see your number. ";
                // Passes false, so the current page stays on the stack, unlike the empty-list
                // path.
                RedirectToEnterAndVerifyPhoneNoPage(false, headingmessage);
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
                UseDifferentNumberCommand.ChangeCanExecute();
            }
        }

        Command deleteNumberCommand;
        public Command DeleteNumberCommand => deleteNumberCommand ?? (deleteNumberCommand = new Command<object>(ExecuteDeleteNumberCommand));
        private async void ExecuteDeleteNumberCommand(object inobj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            DeleteNumberCommand.ChangeCanExecute();
            try
            {

                // Returning on "No" still runs the finally block, which clears IsBusy.
                bool confirm = await App.Current.MainPage.DisplayAlert("Confirm !!", "Are you sure you want to delete this number?", "Yes", "No");
                if (confirm == false)
                {
                    return;
                }
                PhoneOb _phoneToDelete = (PhoneOb)inobj;
                GenObj ReturnObjFromDeleteUserPhone = new GenObj();
                ReturnObjFromDeleteUserPhone = await _DataService.DeleteUserPhone(_phoneToDelete);
                // Any status other than Success leaves the list untouched and shows no message.
                if (ReturnObjFromDeleteUserPhone.ReturnStatus == ReturnStatus.Success)
                {
                    // Remove matches by PhoneOb's Equals, so the parameter must be the bound list
                    // item, or equal to it, for the row to disappear.
                    UserPhones.Remove(_phoneToDelete);
                    if (UserPhones.Count >= 3)
                    {
                        UserPhoneCountMoreThanOrEqualTo3 = true;
                    }
                    else
                    {
                        UserPhoneCountMoreThanOrEqualTo3 = false;
                    }
                }
                // Assigning the current value back only raises PropertyChanged for this flag
                // again.
                IsUserPhoneNosFetched = IsUserPhoneNosFetched;
                if (UserPhones.Count == 0)
                {
                    IsUserPhonesCountZero = true;
                }

            }
            catch (Exception)
            {
                await App.Current.MainPage.DisplayAlert("Error", "The number could not be deleted. Please try again.", "OK");
            }
            finally
            {
                IsBusy = false;
                DeleteNumberCommand.ChangeCanExecute();
            }
        }



        #endregion

        #region Redirections
        private async void RedirectToCallPage()
        {

            MasterDetailPage mater = (MasterDetailPage)App.Current.MainPage;
            // Pushes onto the Detail page's own navigation stack. The new view model still
            // receives this view model's Navigation.
            await ((NavigationPage)mater.Detail).Navigation.PushAsync(new CallPage { BindingContext = new CallViewModel(Navigation, SessionRequestObject) { Navigation = Navigation } });
        }

        private async void RedirectToSessionProviderPage()
        {

            MasterDetailPage mater = (MasterDetailPage)App.Current.MainPage;
            await ((NavigationPage)mater.Detail).Navigation.PushAsync(new SessionProviderPage { BindingContext = new SessionProviderViewModel(Navigation, this.SessionRequestObject) { Navigation = Navigation } });
        }

        /// <summary>
        /// fromRoot and createNewUserPhone are fixed at true, and SelectPhoneNoPage is passed as
        /// the enum value for the verification page's follow-up target.
        /// </summary>
        private async void RedirectToEnterAndVerifyPhoneNoPage(bool RemoveExistingPage = false, string headingMessage = "")
        {
            bool fromRoot = true;
            bool createNewUserPhone = true;

            VerifyPhoneNoNViewModel.GoToPageFromVerifyPhoneNoPage goToPageFromVerifyPhoneNoPage = VerifyPhoneNoNViewModel.GoToPageFromVerifyPhoneNoPage.SelectPhoneNoPage;
            MasterDetailPage mater = (MasterDetailPage)App.Current.MainPage;
            await ((NavigationPage)mater.Detail).Navigation.PushAsync(new Pages.Call.VerifyPhoneNoNPage { BindingContext = new VerifyPhoneNoNViewModel(Navigation, SessionRequestObject, fromRoot, createNewUserPhone, goToPageFromVerifyPhoneNoPage, null, headingMessage) { Navigation = Navigation } });


            // The removal happens after the push is awaited, so the verification page is already
            // on the stack when the older select-phone pages are taken out.
            if (RemoveExistingPage)
            {
                RootPage pp = (RootPage)App.Current.MainPage;
                pp.RemoveSelectPhoneNoPagesIfExist();
            }
        }
        #endregion
    }
}
