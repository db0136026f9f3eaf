/*
 * Handles signing in. On construction it tries to resume a saved session from the local database,
 * and it completes a Facebook sign-in by registering the user with the server. The paths that
 * succeed store login and access-token rows locally, fill App.member (mirrored into
 * AppObject.member) and hand navigation to App.GoToRootSolo. The resume is skipped when the view
 * model is built straight after signing out; it refreshes a stored token, or generates one when
 * none is stored. Helper methods wrap local database reads and writes for logins, tokens and
 * messenger info, and a separate command fetches the member's current balance.
 */
using BraroVan.BLL;
using BraroVan.classes;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Models.Facebook;
using BraroVan.Pages;
using BraroVan.Pages.Splash;
using BraroVan.Services;
using BraroVan.Services.Facebook;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using System;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace BraroVan.ViewModels
{
    public class SignInNViewModel : BaseViewModel
    {
        string _message;
        bool _isLoggedIn;
        FacebookUser _facebookUser;
        private IFacebookService _facebookService;
        private EventAggregator eventAggregator;
        /// <summary>
        /// Drives the loading indicator for the automatic resume only; the commands use IsBusy.
        /// </summary>
        private bool isBusyOnLoad;
        private bool isShowPasswordOn;
        private bool isPresentingLoginUI;
        private string errorMessage;
        private string errorFacebookLogin;
        private readonly DataService _DataService;
        /// <summary>
        /// Last balance read by the balance command, also copied to App.appObject.
        /// </summary>
        private decimal clientBalanceINR = 0;
        private bool blnIsUserSignedIn = false;
        private BillingAccountInfo billingAccountInfo;
        private MainViewIconVisibility mainViewIconVisibility;
        public string Name
        {
            get
            {
                return "Sign In";
            }
        }


        public bool IsBusyOnLoad
        {
            get { return isBusyOnLoad; }
            set { isBusyOnLoad = value; OnPropertyChanged("IsBusyOnLoad"); }
        }


        public bool IsShowPasswordOn
        {
            get { return isShowPasswordOn; }
            set { isShowPasswordOn = value; OnPropertyChanged("IsShowPasswordOn"); }
        }


        public bool IsPresentingLoginUI
        {
            get { return isPresentingLoginUI; }
            set { isPresentingLoginUI = value; OnPropertyChanged("IsPresentingLoginUI"); }
        }


        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; OnPropertyChanged("ErrorMessage"); }
        }

        public string ErrorFacebookLogin
        {
            get { return errorFacebookLogin; }
            set { errorFacebookLogin = value; OnPropertyChanged("ErrorFacebookLogin"); }
        }

        public MainViewIconVisibility MainViewIconVisibility
        {
            get { return mainViewIconVisibility; }
            set { mainViewIconVisibility = value; OnPropertyChanged("MainViewIconVisibility"); }
        }



        /// <summary>
        /// ComingFromSignOut skips the automatic resume, so a user who just signed out sees the
        /// sign-in form instead of being sent home.
        /// </summary>
        public SignInNViewModel(bool ComingFromSignOut = false, Xamarin.Forms.INavigation navigation = null) : base(navigation, null)
        {            
            Navigation = navigation;
            Title = "Sign in";
            IsShowPasswordOn = false;
            _DataService = new DataService();
            ErrorFacebookLogin = "";
            if (ComingFromSignOut == false)
            {
                // Started without awaiting; IsBusyOnLoad stays true until it finishes.
                IsUserAlreadySignedIn();
            }            
        }


        /// <summary>
        /// Resumes the most recent local login when it has no logout time. Without a stored token,
        /// it asks the server for one by user id, stores it when the returned id parses above 0,
        /// loads the profile and goes home. With a stored token, it exchanges it for a new one,
        /// updates the local row, may fetch a web API token, loads the profile, runs the messenger
        /// and online-status steps, and goes home only if the local update returned true.
        /// </summary>
        private async void IsUserAlreadySignedIn()
        {
            bool IsProcessCompleted = false;
            try
            {
                IsBusyOnLoad = true;                

                // IsProcessCompleted is still false here, so only the local database flag decides.
                if (App.IsLocalDbExists == true && IsProcessCompleted == false)
                {
                    Login login = await App.MyLocalDatabase.ReadMostRecentLogin();
                    // A UserId of 0 or below counts as no saved login.
                    if (login != null && login.UserId > 0)
                    {
                        // A login with a logout time means the user signed out; that case only
                        // marks the user as not signed in and stays on the form.
                        if (login.LogoutOn == null)
                        {
                            AccessToken accessToken = await App.MyLocalDatabase.ReadMostRecentAccessToken(login.UserId);
                            if (accessToken == null)
                            {
                                Token inputtoken = new Token();
                                inputtoken.UserId = Convert.ToString(login.UserId);
                                // The server is asked for a token by user id alone.
                                Token outputtoken = await _DataService.GenerateAccessTokenAsync(inputtoken);
                                if (outputtoken != null)
                                {
                                    long lngId = 0;
                                    // An id that does not parse skips storing but still goes on to
                                    // the profile load; a parsed id of 0 or below, or a null
                                    // token, stops the resume here.
                                    if (long.TryParse(outputtoken.Id, out lngId))
                                    {
                                        if (lngId > 0)
                                        {
                                            await InsertAccessTokenInLocalDB(outputtoken);

                                        }
                                        else { return; }
                                    }
                                }
                                else { return; }

                                    var tokenFors = new Token();
                                    tokenFors.UserId = Convert.ToString(login.UserId);
                                    Member member = new Member();
                                    // The profile is requested with a token that carries only the
                                    // user id.
                                    member = await _DataService.GetUserSignUpInfo(tokenFors);
                                    if (member != null)
                                    {
                                        // A member the server has not verified stays on the
                                        // sign-in page.
                                        if (member.SignUpError.HasValue && member.SignUpError == SignUpError.NotVarifiedByServerSide)
                                        {
                                            return;
                                        }
                                    }
                                    if (member != null)
                                    {
                                        clsMember clsmember = new clsMember();
                                        // The profile is handed to clsMember before App.member is
                                        // mirrored into AppObject.member and home opens.
                                        clsmember.AssignSignUpInfoToMember(member);
                                        AppObject.member = App.member;
                                        RedirectToHomePageAfterProcessing();
                                    }



                            }

                            // accessToken is not reassigned in the branch above, so at most one of
                            // the two branches runs.
                            if (accessToken != null)
                            {
                                Token inputtoken = new Token();
                                inputtoken.UserId = Convert.ToString(accessToken.UserId);
                                inputtoken.Id = Convert.ToString(accessToken.AccessTokenId);
                                inputtoken.AccessToken = accessToken.Access_Token;
                                inputtoken.CreatedOn = accessToken.CreatedOn;
                                // The stored token, its id and its creation time are sent to
                                // obtain a fresh token.
                                Token newToken = await _DataService.GenerateNewAccessToken(inputtoken);
                                if (newToken != null)
                                {
                                    // The result is kept and checked only at the very end, after
                                    // all the other steps.
                                    var updtstatus = await UpdateAccessTokenInLocalDB(newToken, accessToken);
                                    if (App.member == null)
                                    {
                                        // App.member can still be null at start-up; the id and
                                        // token fields are set before later calls read them.
                                        App.member = new Member();
                                    }
                                    App.member.Id = newToken.UserId;
                                    App.member.AccessToken = newToken.AccessToken;
                                    App.member.AccessTokenId = Convert.ToInt64(newToken.Id);

                                    // Only the secured server settings need a separate web API
                                    // token; if generating it fails, the resume stops before the
                                    // profile load.
                                    if (AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecured || AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecuredTestOnDevDB ||
                                        AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecuredTestOnRealDB || AppObject._UseWebApiUrl == UseWebApiUrl.LocalSecured)
                                    {
                                        var wAToken = new WebApiToken();
                                        var status = await wAToken.GenerateWebApiTokenForSignInViewModel();
                                        if (status == false) { return; }
                                    }

                                    Member member = new Member();
                                    member = await _DataService.GetUserSignUpInfo(newToken);
                                    if (member != null)
                                    {
                                        if (member.SignUpError.HasValue && member.SignUpError == SignUpError.NotVarifiedByServerSide)
                                        {
                                            return;
                                        }
                                    }
                                    if (member != null)
                                    {
                                        // The id from the new token overrides the one in the
                                        // profile before the profile is applied.
                                        member.Id = App.member.Id;
                                        clsMember clsmember = new clsMember();
                                        clsmember.AssignSignUpInfoToMember(member);
                                    }

                                    clsMessengerInfo mi = new clsMessengerInfo();
                                    await mi.DoRequiredProcessingAfterSignIn();


                                    AppObject.member = App.member;

                                    clsUserOnlineStatus userOnlineStatusMgr = new clsUserOnlineStatus();
                                    // Records the member as online through the messenger for the
                                    // login event.
                                    userOnlineStatusMgr.ManageUserMsngrMappingAndSyncOnlineStatus(Convert.ToInt64(App.member.Id), OnlineByMsngr.Yes, OnlineStatusByEvent.Login);

                                    if (updtstatus == true)
                                    {
                                        // Home opens only when the local token row was updated; a
                                        // failed update leaves the user on the sign-in page even
                                        // though App.member is filled.
                                        RedirectToHomePageAfterProcessing();
                                    }
                                }
                            }
                        }
                        else
                        {
                            blnIsUserSignedIn = false;
                            IsProcessCompleted = true;
                        }

                    }


                }


            }
            catch (Exception ex) {
                // Only a connection failure wrapped in a WebException changes state, marking the
                // internet as unavailable; other errors leave the page as it is.
                if (ex.InnerException is WebException)
                {
                    if (((WebException)ex.InnerException).Status == WebExceptionStatus.ConnectFailure)
                    {
                        IsInternetAvailable = false;
                    }
                }
            }
            finally
            {
                // Cleared on every exit, including the early returns.
                IsBusyOnLoad = false;
            }
        }

        public async Task<Login> GetLoginOfSpecificUserFromLocalDB(string uid)
        {
            // The uid must parse as Int64: Convert.ToInt64 throws FormatException on other text
            // and gives 0 for null.
            Login login = await App.MyLocalDatabase.GetLoginOfSpecificUser(Convert.ToInt64(uid));
            return login;
        }
        public async Task<AccessToken> GetAccessTokenOfSpecificUserFromLocalDB(string uid)
        {
            AccessToken token = await App.MyLocalDatabase.GetAccessTokenOfSpecificUser(Convert.ToInt64(uid));
            return token;
        }
        public async Task<bool> InsertLoginInLocalDB(Token token)
        {
            Login newlogin = new Login();
            // The new row is open, with LoginOn set to now in UTC and LogoutOn null, which is the
            // state the resume check looks for.
            newlogin.UserId = Convert.ToInt64(token.UserId);
            newlogin.LoginOn = DateTime.UtcNow;
            newlogin.LogoutOn = null;
            return await App.MyLocalDatabase.AddLogin(newlogin);
        }
        public async Task<bool> UpdateLoginInLocalDB(Login login)
        {
            return await App.MyLocalDatabase.UpdateLogin(login);
        }
        public async Task<bool> InsertAccessTokenInLocalDB(Token token)
        {

            AccessToken accessToken = new AccessToken();
            accessToken.UserId = Convert.ToInt64(token.UserId);
            // Token ids arrive as strings and are stored as Int64.
            accessToken.AccessTokenId = Convert.ToInt64(token.Id);           
            accessToken.Access_Token = token.AccessToken;
            return await App.MyLocalDatabase.AddAccessToken(accessToken);
        }
        public async Task<bool> UpdateAccessTokenInLocalDB(Token token, AccessToken accessToken)
        {

            // Overwrites the fields of the existing row in place, keeping its UserId.
            accessToken.Access_Token = token.AccessToken;
            accessToken.AccessTokenId = Convert.ToInt64(token.Id);
            return await App.MyLocalDatabase.UpdateAccessToken(accessToken);
        }
        bool IsLocalDBExists()
        {
            if (App.IsLocalDbExists == true)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        public void RedirectToHomePageAfterProcessing()
        {
            // AppObject.member is refreshed again here, so every caller leaves it matching
            // App.member before navigating.
            AppObject.member = App.member;
            GoToHomePageNew();
        }

        public void GoToHomePageNew()
        {
            // Hands the move to the home page to App.GoToRootSolo, passing the base class's page
            // object.
            App.GoToRootSolo(this.ReturnPageObj);
        }


        public void GoToForgotPassPage()
        {
            MainViewIconVisibility icontemp = new MainViewIconVisibility();
            icontemp.IsBackButtonVisible = true;
            icontemp.IsMenuIconVisible = false;
            icontemp.IsOnPageMenuBarVisible = false;
        }
        public void GoToSignUpPage()
        {
            MainViewIconVisibility icontemp = new MainViewIconVisibility();
            icontemp.IsBackButtonVisible = true;
            icontemp.IsMenuIconVisible = false;
            icontemp.IsOnPageMenuBarVisible = false;
        }

        Command getClientCurrentBalanceCommand;
        public Command GetClientCurrentBalanceCommand
        {

            get { return getClientCurrentBalanceCommand ?? (getClientCurrentBalanceCommand = new Command(ExecuteGetClientCurrentBalanceCommand)); }
        }
        async void ExecuteGetClientCurrentBalanceCommand()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            GetClientCurrentBalanceCommand.ChangeCanExecute();


            try
            {
                // Asks only for the current balance; the figure is kept here and on App.appObject.
                billingAccountInfo = await _DataService.GetCurrentBalance(App.member.Id, FetchBillingInfo.OnlyCurrentBalance);
                clientBalanceINR = billingAccountInfo.ClientBalanceINR;
                App.appObject.ClientBalanceINR = clientBalanceINR;
            }
            catch (Exception E1)
            {
            }
            finally
            {
                IsBusy = false;
                GetClientCurrentBalanceCommand.ChangeCanExecute();
            }
        }

        public async Task<string> IsMessengerInfoExists()
        {
            string messengerId = await App.MyLocalDatabase.ReadMessengerIdAsString();
            // An empty or a null stored id both come back as null, so callers only test for null.
            if (messengerId == "" || messengerId == null) { return null; }
            else { return messengerId; }

        }
        public async Task<bool> InsertMessengerInfoInLocalDB(obMessenger obMessengertemp)
        {
            return await App.MyLocalDatabase.AddMessengerInfo(obMessengertemp);

        }
        public bool IsValidEmail(string inemail)
        {
            return true;
        }

        #region FaceBook

        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set { _isLoggedIn = value; OnPropertyChanged("IsLoggedIn"); }
        }

        public FacebookUser FacebookUser
        {
            get { return _facebookUser; }
            set { _facebookUser = value; OnPropertyChanged("FacebookUser"); }
        }

        public Command FacebookLoginCommand { get; protected set; }

        public Command FacebookLogoutCommand { get; protected set; }

        Command connectWithFacebookCommand;
        public Command ConnectWithFacebookCommand
        {

            get { return connectWithFacebookCommand ?? (connectWithFacebookCommand = new Command(ExecuteConnectWithFacebookCommand)); }
        }
        async void ExecuteConnectWithFacebookCommand()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            ConnectWithFacebookCommand.ChangeCanExecute();

            try
            {
                // Opens the Facebook profile page with its own view model on the same navigation
                // stack; IsBusy blocks a second push while this one is in progress.
                await Navigation.PushAsync(new FacebookProfilePage { BindingContext = new FacebookProfileViewModel(Navigation) { Navigation = Navigation } });

            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
                ConnectWithFacebookCommand.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Logging out first makes each attempt start without a previous session; the result
        /// arrives in OnFacebookLoginCompleted. With no service set, both calls do nothing.
        /// </summary>
        private void FacebookLogin()
        {
            ErrorFacebookLogin = "";
            FacebookLogout();
            _facebookService?.Login(OnFacebookLoginCompleted);
        }

        private void FacebookLogout()
        {
            _facebookService?.Logout();
            IsLoggedIn = false;
        }

        /// <summary>
        /// A login error changes nothing. A user without an email is marked logged in but gets an
        /// error message and no account; otherwise InsertUserInfo creates or finds the account.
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
        /// Sends the Facebook profile to AddMe, adopts the returned member, records a local login,
        /// then stores or refreshes the access token; home opens from finally only if a token step
        /// succeeded.
        /// </summary>
        async private Task InsertUserInfo()
        {
            bool IsProcessCompleted = false;
            try
            {
                IsBusy = true;
                DataService _DataService = new DataService();
                Member _member = new Member();
                _member.FirstName = FacebookUser.FirstName;
                _member.LastName = FacebookUser.LastName;               
                _member.FBUserId = FacebookUser.Id;            
                // An empty gender is sent as null.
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
                _member.SignUpMode = SignUpMode.Field;
                _member.SignUpSocialSite = SignUpSocialSite.Facebook;
                _member.MessengerId = AppObject.MessengerId;
                // AddMe reports a new account or an existing one through ReturnStatus and
                // SignUpError.
                Member memberinsupdaction = await _DataService.AddMe(_member);
                bool processstatus = false;
                // Successfull is a new account; its screen name is built from the first and last
                // name, so "First" and "Last" give "First Last".
                if(memberinsupdaction.ReturnStatus == ReturnStatus.Successfull)
                {
                    _member.ScreenName = _member.FirstName;
                    if (_member.LastName != "") { _member.ScreenName = _member.ScreenName + " " + _member.LastName; }
                    _member.Id = memberinsupdaction.Id;
                    _member.UserType = memberinsupdaction.UserType;
                    processstatus = true;
                }
                else if (memberinsupdaction.ReturnStatus == ReturnStatus.UnSuccessfull)
                {
                    // UnSuccessfull with NoError is an existing account, whose stored screen name
                    // is kept when present; any other outcome leaves processstatus false, and the
                    // method returns below.
                    if (memberinsupdaction.SignUpError == SignUpError.NoError)
                    {
                        if (memberinsupdaction.ScreenName != null && memberinsupdaction.ScreenName != "")
                        {
                            _member.ScreenName = memberinsupdaction.ScreenName;
                        }
                        else {
                            _member.ScreenName = _member.FirstName;
                            if (_member.LastName != "") { _member.ScreenName = _member.ScreenName + " " + _member.LastName; }
                        }
                        _member.Id = memberinsupdaction.Id;
                        _member.UserType = memberinsupdaction.UserType;
                        processstatus = true;
                    }
                }

                Login login = new Login();
                if (processstatus == true)
                {
                    // The Facebook member replaces App.member entirely, and AppObject.member
                    // refers to the same object.
                    App.member = _member;                    
                    AppObject.member = App.member;

                    // An existing local login for this id is reopened; otherwise a new row is
                    // added.
                    login = await GetLoginOfSpecificUserFromLocalDB(App.member.Id);
                    if (login != null)
                    {
                        login.LoginOn = DateTime.UtcNow;
                        login.LogoutOn = null;
                        await UpdateLoginInLocalDB(login);
                    }
                    else
                    {
                        // Calls the string overload, since the member id is a string.
                        await InsertLoginInLocalDB(App.member.Id);
                    }
                }
                else { return; }

                // Follows the same scheme as the resume path: a new token is requested when none
                // is stored, otherwise the stored one is exchanged.
                var existingAccessToken = await App.MyLocalDatabase.ReadMostRecentAccessToken(Convert.ToInt64(App.member.Id));
                if (existingAccessToken == null)
                {
                    Token inputtoken = new Token();
                    // A first token is requested by email address rather than by user id.
                    inputtoken.EmailAddress = FacebookUser.Email;
                    Token token = await _DataService.GenerateAccessTokenAsync(inputtoken);
                    if (token != null)
                    {
                        await InsertAccessTokenInLocalDB(token);
                        IsProcessCompleted = true;
                    }

                }
                else
                {
                    Token newToken = new Token();
                    newToken.UserId = Convert.ToString(existingAccessToken.UserId);
                    newToken.Id = Convert.ToString(existingAccessToken.AccessTokenId);
                    newToken.AccessToken = existingAccessToken.Access_Token;
                    newToken.CreatedOn = existingAccessToken.CreatedOn;
                    Token outputtoken = await _DataService.GenerateNewAccessToken(newToken);

                    if (outputtoken != null)
                    {
                        await UpdateAccessTokenInLocalDB(outputtoken, existingAccessToken);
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
                // Navigation happens here, after IsBusy is cleared, and only when a token was
                // stored or refreshed; the early return after a failed AddMe also passes through
                // finally but does not navigate.
                if (IsProcessCompleted == true)
                {
                    GoToHomePageNew();
                }
            }
        }



        /// <summary>
        /// Same as the Token overload, but takes the user id as a string.
        /// </summary>
        public async Task<bool> InsertLoginInLocalDB(string uid)
        {
            Login newlogin = new Login();
            newlogin.UserId = Convert.ToInt64(uid);
            newlogin.LoginOn = DateTime.UtcNow;
            newlogin.LogoutOn = null;
            return await App.MyLocalDatabase.AddLogin(newlogin);


        }

        #endregion
    }
}
