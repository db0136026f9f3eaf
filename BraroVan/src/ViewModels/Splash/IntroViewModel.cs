/*
 * Checks whether a stored session can resume: the most recent local login, if it has no logout
 * time, has its stored access token exchanged through DataService for a new one. The new token is
 * written back locally, App.member is filled with the user's id, token and sign-up profile,
 * messenger processing runs, and the app goes home if the local update succeeded. A connection
 * failure sets IsErrorConnectingOnLoad, and the check is retried after 10 seconds through
 * OnPageLoad. The remaining members wrap local database calls for logins, tokens and messenger
 * info, and a command copies the client balance into App.appObject.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using BraroVan;
using BraroVan.Services;
using BraroVan.Models;
using BraroVan.Helpers;
using BraroVan.Pages.Splash;
using BraroVan.classes;
using Xamarin.Essentials;
using BraroVan.BLL;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;

namespace BraroVan.ViewModels.Splash
{
    public class IntroViewModel : BaseViewModel
    {
        #region constructor

        /// <summary>
        /// Fields are set before OnPageLoad runs, and OnPageLoad is async void, so the constructor
        /// returns before the session check finishes.
        /// </summary>
        public IntroViewModel(bool _ComingFromSignOut = false, Xamarin.Forms.INavigation navigation = null) : base(navigation)
        {
        
            Title = "Sign in";
           _DataService = new DataService();
            IsErrorConnectingOnLoad = false;
            ComingFromSignOut = _ComingFromSignOut;
            // ComingFromSignOut must already be set here, because OnPageLoad reads it to decide
            // whether to skip the stored-session check entirely.
            OnPageLoad();
        }
        #endregion

        #region properties
        private bool isBusyOnLoad;
        /// <summary>
        /// True only while IsUserAlreadySignedIn is running; it is cleared in its finally block on
        /// every path.
        /// </summary>
        public bool IsBusyOnLoad
        {
            set
            {
                isBusyOnLoad = value;
                OnPropertyChanged(nameof(IsBusyOnLoad));
            }
            get
            {
                return isBusyOnLoad;
            }
        }

        private bool isErrorConnectingOnLoad;
        /// <summary>
        /// Reset at the start of each check. While true after a check, the finally block schedules
        /// another attempt.
        /// </summary>
        public bool IsErrorConnectingOnLoad
        {
            set
            {
                isErrorConnectingOnLoad = value;
                OnPropertyChanged(nameof(IsErrorConnectingOnLoad));
            }
            get
            {
                return isErrorConnectingOnLoad;
            }
        }

        private bool isPresentingLoginUI;
        public bool IsPresentingLoginUI
        {
            set
            {
                isPresentingLoginUI = value;
                OnPropertyChanged(nameof(IsPresentingLoginUI));
            }
            get
            {
                return isPresentingLoginUI;
            }
        }
        private string errorMessage;
        public string ErrorMessage
        {
            set
            {
                errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
            get
            {
                return errorMessage;
            }
        }

        private bool comingFromSignOut;
        /// <summary>
        /// Raises no change notification; it is only read by OnPageLoad.
        /// </summary>
        public bool ComingFromSignOut
        {
            set
            {
                comingFromSignOut = value;
            }
            get
            {
                return comingFromSignOut;
            }
        }
        public string Name { get { return "Sign In"; } }

        /// <summary>
        /// Created once in the constructor and shared by token refresh, profile lookup and the
        /// balance command.
        /// </summary>
        private readonly DataService _DataService;

        private decimal clientBalanceINR;
        private BillingAccountInfo billingAccountInfo;
        private MainViewIconVisibility mainViewIconVisibility;

        public MainViewIconVisibility MainViewIconVisibility
        {
            set
            {
                mainViewIconVisibility = value;
                OnPropertyChanged(nameof(MainViewIconVisibility));
            }
            get
            {
                return mainViewIconVisibility;
            }
        }
        private EventAggregator eventAggregator;
        private bool blnIsUserSignedIn;
        #endregion

        #region methods
        /// <summary>
        /// A delay above 1 waits first. Otherwise the check starts immediately, which covers the
        /// default, zero and negative values; for example, OnPageLoad(10000) waits 10 seconds
        /// before checking. When ComingFromSignOut is true, neither branch runs the check.
        /// </summary>
        public async void OnPageLoad(int millisecondsdelay = 1)
        {
            if (millisecondsdelay > 1)
            {
                await Task.Delay(millisecondsdelay);
                if (!ComingFromSignOut)
                {
                    
                    IsUserAlreadySignedIn();
                }
            }
            else
            {
                if (!ComingFromSignOut)
                {
                    IsUserAlreadySignedIn();
                }
            }
        }
       
        /// <summary>
        /// Callers cannot await this method. Its only follow-up is the retry started from the
        /// finally block, and a non-connection failure is reported through ErrorMessage instead.
        /// </summary>
        private async void IsUserAlreadySignedIn()
        {
            bool isLoopExecuted = false;
            try
            {
                IsBusyOnLoad = true;
                IsErrorConnectingOnLoad = false;
                if (App.IsLocalDbExists)               
                {
                    if(!isLoopExecuted)
                    {
                        // Only the latest login row is considered. A null result means there is no
                        // login on this device, so nothing further happens.
                        var login = await App.MyLocalDatabase.ReadMostRecentLogin();
                        if (login != null)
                        {
                            //if last login was not logged out then it means user session is not over with server side. Therefore, check if user is logged in with server first.
                            if (!login.LogoutOn.HasValue)
                            {
                                //see if user has a stored accessToken which is not expired
                                var accessToken = await App.MyLocalDatabase.ReadMostRecentAccessToken(login.UserId);

                                //check if access token is expired or still valid
                                Token exToken = new Token();
                                // The stored numeric ids and token text are copied into a Token so
                                // the data service can exchange it for a new one.
                                exToken.UserId = Convert.ToString(accessToken.UserId);
                                exToken.Id = Convert.ToString(accessToken.AccessTokenId);
                                exToken.AccessToken = accessToken.Access_Token;
                                exToken.CreatedOn = accessToken.CreatedOn;
                                // A null result skips the member setup and navigation, leaving the
                                // user on the sign-in screen.
                                var newToken = await _DataService.GenerateNewAccessToken(exToken);
                                if (newToken != null)
                                {
                                    // The result is kept until the end, so App.member is filled
                                    // even if the local write fails; only navigation depends on
                                    // it.
                                    bool updtstatus = await UpdateAccessTokenInLocalDB(newToken, accessToken);

                                    //info to other pages in same session directly via App object
                                    //signup info
                                    if (App.member == null)
                                    {
                                        App.member = new Member();
                                    }

                                    App.member.Id = newToken.UserId;
                                    App.member.AccessToken = newToken.AccessToken;

                                    Member historyMem = new Member();

                                    // Profile fields are copied only when the service returns a
                                    // member; otherwise App.member keeps any names it already had.
                                    historyMem = await _DataService.GetUserSignUpInfo(newToken);
                                    if (historyMem != null)
                                    {
                                        App.member.FirstName = historyMem.FirstName;
                                        App.member.LastName = historyMem.LastName;
                                        App.member.ScreenName = historyMem.ScreenName;
                                        App.member.PrimaryCurrency = historyMem.PrimaryCurrency;
                                        App.member.UserType = historyMem.UserType;
                                    }

                                    //after this execute sending messenger info
                                    clsMessengerInfo ObjclsMessengerInfo = new clsMessengerInfo();
                                    // Runs after App.member holds the new id and token, and before
                                    // AppObject.member is set from it.
                                    await ObjclsMessengerInfo.DoRequiredProcessingAfterSignIn();

                                    AppObject.member = App.member;

                                    if (updtstatus == true)
                                    {
                                        GoToHomePage();
                                    }
                                }
                            }
                            else
                            {
                                blnIsUserSignedIn = false;
                            }
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                // Only a connection failure wrapped as the InnerException counts as retryable. A
                // WebException thrown directly, or one with another status, lands in ErrorMessage
                // and is not retried.
                if (exp.InnerException is WebException && ((WebException)exp.InnerException).Status == WebExceptionStatus.ConnectFailure)
                {
                    IsErrorConnectingOnLoad = true;
                    IsInternetAvailable = false;
                }
                else
                {
                    ErrorMessage = exp.Message;
                }
            }
            finally
            {
                IsBusyOnLoad = false;

                //if user was already signed in, but could not connect, so retry.
                if (IsErrorConnectingOnLoad)
                {
                    // Each retry waits 10 seconds and runs the whole check again. This repeats for
                    // as long as every attempt ends in a connection failure.
                    OnPageLoad(10000);
                }
            }
        }

        #region local database methods

        public async Task<Login> GetLoginOfSpecificUser(string uid)
        {
            // Convert.ToInt64 throws FormatException for a non-numeric uid and turns a null uid
            // into 0.
            return  await App.MyLocalDatabase.GetLoginOfSpecificUser(Convert.ToInt64(uid));
        }

        public async Task<Services.AccessToken> GetAccessTokenOfSpecificUser(string uid)
        {
            return  await App.MyLocalDatabase.GetAccessTokenOfSpecificUser(Convert.ToInt64(uid));
        }

        /// <summary>
        /// Adds a row with a UTC login time and no logout time. IsUserAlreadySignedIn treats such a
        /// row as an open session.
        /// </summary>
        public async Task<bool> InsertLoginInLocalDB(Token token)
        {
            Login _login = new Login();
            _login.UserId = Convert.ToInt64(token.UserId);
            _login.LoginOn = DateTime.UtcNow;
            _login.LogoutOn = null;

            return await App.MyLocalDatabase.AddLogin(_login);
        }

        public async Task<bool> UpdateLoginInLocalDB(Login login)
        {
            return await App.MyLocalDatabase.UpdateLogin(login);
        }

        /// <summary>
        /// Token.UserId and Token.Id are parsed with Convert.ToInt64, so non-numeric strings throw
        /// before anything is written.
        /// </summary>
        public async Task<bool> InsertAccessTokenInLocalDB(Token token)
        {
            Services.AccessToken _accessToken = new Services.AccessToken();
            _accessToken.UserId = Convert.ToInt64(token.UserId);
            _accessToken.AccessTokenId = Convert.ToInt64(token.Id);
            _accessToken.Access_Token = token.AccessToken;

            return await App.MyLocalDatabase.AddAccessToken(_accessToken);
        }

        /// <summary>
        /// Changes the passed row in place: only the token text and id are replaced, and the row's
        /// other fields, such as UserId and CreatedOn, are written back as they were.
        /// </summary>
        public async Task<bool> UpdateAccessTokenInLocalDB(Token token, Services.AccessToken accessToken)
        {
            accessToken.Access_Token = token.AccessToken;
            accessToken.AccessTokenId = Convert.ToInt64(token.Id);
            return await App.MyLocalDatabase.UpdateAccessToken(accessToken);
        }

        #endregion

        private bool IsLocalDBExists()
        {

            if (App.IsLocalDbExists)
            {
                return true;
            }
            return false;
        }

        #region navigation methods

        /// <summary>
        /// Navigate to the User HOme Page after successful login
        /// </summary>
        public void GoToHomePage()
        {
            MainViewIconVisibility iconVisibility = new MainViewIconVisibility() { IsBackButtonVisible = false, IsMenuIconVisible = true, IsOnPageMenuBarVisible = true };
            App.GoToRootSolo(null);

        }

        public void GoToForgotPassPage()
        {
            MainViewIconVisibility iconVisibility = new MainViewIconVisibility() { IsBackButtonVisible = true, IsMenuIconVisible = false, IsOnPageMenuBarVisible = false };
        }

        public void GoToSignUpPage()
        {
            MainViewIconVisibility iconVisibility = new MainViewIconVisibility() { IsBackButtonVisible = true, IsMenuIconVisible = false, IsOnPageMenuBarVisible = false };
        }


        #endregion
        #endregion

        #region commands

        Xamarin.Forms.Command getClientCurrentBalanceCommand;
        public Xamarin.Forms.Command GetClientCurrentBalanceCommand
        {
            get
            {
                // Created lazily once, so the ChangeCanExecute calls below reach the same instance
                // that controls bind to.
                return getClientCurrentBalanceCommand ?? (getClientCurrentBalanceCommand = new Xamarin.Forms.Command(ExecuteGetClientCurrentBalanceCommand));
            }
        }

        async void ExecuteGetClientCurrentBalanceCommand()
        {

            // The IsBusy guard makes a repeated execution return at once while a balance request
            // is in flight.
            if (IsBusy)
                return;
            IsBusy = true;
            GetClientCurrentBalanceCommand.ChangeCanExecute();
            try
            {
                // Uses App.member.Id, so a member must already be set. Any exception leaves the
                // previous balance values in place, and IsBusy is reset afterwards in either case.
                billingAccountInfo = await _DataService.GetCurrentBalance(App.member.Id, FetchBillingInfo.Details);
                clientBalanceINR = billingAccountInfo.ClientBalanceINR;
                App.appObject.ClientBalanceINR = clientBalanceINR;
            }
            catch (Exception)
            {
            }
            IsBusy = false;
            GetClientCurrentBalanceCommand.ChangeCanExecute();
        }
        #endregion

        public async Task<string> IsMessengerInfoExists()
        {
            // A null and an empty id both map to null, so callers only need to test for null.
            string messengerid = await App.MyLocalDatabase.ReadMessengerIdAsString();
            if (messengerid == null || messengerid == "")
            {
                return null;
            }
            else
                return messengerid;
        }

        public async Task<bool> InsertMessengerInfoInLocalDB(obMessenger obMessengertemp)
        {
            return await App.MyLocalDatabase.AddMessengerInfo(obMessengertemp);
        }

        #region validers
        public bool IsValidEmail(string inemail)
        {
            return true;
        }
        #endregion
    }
}
