/*
 * Runs the sign-in screen and signs the user in either automatically or through Facebook. On
 * construction, unless the caller came from sign-out, it reads the most recent local login record.
 * It then gets or renews an access token from the server through DataService, fills the shared
 * App.member with the user's profile, copies it to AppObject.member and navigates to the root
 * page. The Facebook path registers the reported user with AddMe and accepts an existing-email
 * reply as a usable account. It then records the login locally, creates or renews the token and
 * navigates. Local rows go through App.MyLocalDatabase, and the IsBusy and IsBusyOnLoad flags gate
 * commands and the load indicator.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using BraroVan;
using Xamarin.Forms;
using BraroVan.Services;
using BraroVan.Models;
using BraroVan.Helpers;
using Microsoft.AspNet.SignalR.Client;
using BraroVan.Pages.Splash;
using BraroVan.classes;
using Xamarin.Essentials;
using BraroVan.BLL;
using BraroVan.Statics;

namespace BraroVan.ViewModels.Splash
{
    public class SignInViewModel : BraroVan.ViewModels.Base.BaseViewModel
    {
        #region constructor

        /// <summary>
        /// A true ComingFromSignOut skips the automatic sign-in, so a user who has just signed out
        /// is not signed straight back in. IsUserAlreadySignedIn is async void, so the constructor
        /// returns at its first await while the sign-in and any navigation finish later.
        /// </summary>
        public SignInViewModel(bool ComingFromSignOut = false, Xamarin.Forms.INavigation navigation = null) : base(navigation)
        {
        
            Navigation = navigation;

            Title = "Bratevio Login";
           // Every server call in this class goes through this instance except those in
           // InsertUserInfo, which declares its own local DataService of the same name.
           _DataService = new DataService();
            // If no platform implementation is registered, DependencyService.Get returns null.
            // FacebookLogin and FacebookLogout then do nothing, because they call the service
            // through the null-conditional operator.
            _facebookService = DependencyService.Get<IFacebookService>();
            ErrorFacebookLogin = "";
            if (!ComingFromSignOut)
            {
                IsUserAlreadySignedIn();
            }
            FacebookLoginCommand = new Command(FacebookLogin);
            FacebookLogoutCommand = new Command(FacebookLogout);

        }
        #endregion

        #region properties
        /// <summary>
        /// Backs IsBusyOnLoad, which is separate from IsBusy. It is raised only while the automatic
        /// sign-in runs and is always cleared in that method's finally block.
        /// </summary>
        private bool isBusyOnLoad;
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

        private string errorFacebookLogin;
        public string ErrorFacebookLogin
        {
            set
            {
                errorFacebookLogin = value;
                OnPropertyChanged(nameof(ErrorFacebookLogin));
            }
            get
            {
                return errorFacebookLogin;
            }
        }
        public string Name { get { return "Sign In"; } }

        private readonly DataService _DataService;

        /// <summary>
        /// Cached from the last successful balance fetch; the amount is also copied to
        /// App.appObject.ClientBalanceINR.
        /// </summary>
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

        string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        bool _isLoggedIn;
        public bool IsLoggedIn
        {
            get { return _isLoggedIn; }
            set
            {
                _isLoggedIn = value;
                OnPropertyChanged(nameof(IsLoggedIn));
            }
        }

        BraroVan.Models.Facebook.FacebookUser _facebookUser;
        public BraroVan.Models.Facebook.FacebookUser FacebookUser
        {
            get { return _facebookUser; }
            set
            {
                _facebookUser = value;
                OnPropertyChanged(nameof(FacebookUser));
            }
        }

        /// <summary>
        /// Both commands are created in the constructor and wrap FacebookLogin and FacebookLogout
        /// directly.
        /// </summary>
        public Command FacebookLoginCommand { protected set; get; }
        public Command FacebookLogoutCommand { protected set; get; }

        IFacebookService _facebookService;

        EventAggregator eventAggregator;
        #endregion

        #region methods
        /// <summary>
        /// This method checks if there is already an existing content in local database for an already signed in user, 
        /// and then validates that with server-side, if so then logs user in automatically on page load
        /// </summary>
        private async void IsUserAlreadySignedIn()
        {
            bool isLoopExecuted = false;
            try
            {
                // The whole method is wrapped in try/catch/finally because an async void method
                // cannot be awaited. An exception escaping it would not reach the constructor's
                // caller.
                IsBusyOnLoad = true;


                // With no local database nothing is attempted, the finally block clears the busy
                // flag and the user stays on the sign-in screen.
                if (App.IsLocalDbExists)
                {
                    if (!isLoopExecuted)
                    {
                        // Only the newest login row counts. A null row or a UserId of 0 or below
                        // means no automatic sign-in.
                        var login = await App.MyLocalDatabase.ReadMostRecentLogin();
                        if (login != null)
                        {
                            if (login.UserId > 0)
                            {
                                //since a login database entry is found, and user is available in local database, the person can be logged in automatically
                                if (!login.LogoutOn.HasValue)
                                {
                                    //see if user has a stored accessToken which is not expired

                                    var accessToken = await App.MyLocalDatabase.ReadMostRecentAccessToken(login.UserId);

                                    //Technically there should be an access token entry in local database for each login record (corresponding to the login document that's submitted to server for whoAmI authentication.
                                    //However, to be safe, we check here if access token is avaiable otherwise request the server for access token
                                    if (accessToken == null)
                                    {
                                        // Fallback for a login row with no cached token: ask the
                                        // server for a new token by user id alone.
                                        Token _Token = new Token();
                                        _Token.UserId = Convert.ToString(login.UserId);

                                        var accessTokenGenerated = await _DataService.GenerateAccessTokenAsync(_Token);
                                        if (accessTokenGenerated != null)
                                        {
                                            long newAccessTokenId = 0;
                                            // The server returns the token id as a string. It must
                                            // parse to a positive long, so an id of "0" or one
                                            // that is not a number ends the method without signing
                                            // in.
                                            if (Int64.TryParse(accessTokenGenerated.Id, out newAccessTokenId))
                                            {
                                                if (newAccessTokenId > 0)
                                                {
                                                    // The token is cached before the profile is fetched,
                                                    // so the next launch finds it and takes the renewal
                                                    // branch below instead.
                                                    await InsertAccessTokenInLocalDB(accessTokenGenerated);

                                                    // App.member is replaced with a fresh object holding
                                                    // only the id and token; the profile fields are
                                                    // filled from GetUserSignUpInfo below.
                                                    App.member = new Member();
                                                    App.member.Id = accessTokenGenerated.UserId;
                                                    App.member.AccessToken = accessTokenGenerated.AccessToken;
                                                    App.member.AccessTokenId = newAccessTokenId;
                                                }
                                                else
                                                {
                                                    return; //If access token id is not returned by server, then return. as the old one will not work either.
                                                }
                                            }
                                            else
                                            {
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            return;
                                        }

                                        Token _Tkn_GetUser = new Token();
                                        _Tkn_GetUser.UserId = Convert.ToString(login.UserId);

                                        Member historyMem = new Member();

                                        // A reply flagged EmailAlreadyExists stops the sign-in and
                                        // leaves App.member holding only the id and token. A null
                                        // reply skips the profile block and does not navigate.
                                        historyMem = await _DataService.GetUserSignUpInfo(_Tkn_GetUser);
                                        if (historyMem != null)
                                        {
                                            if (historyMem.SignUpError != null && historyMem.SignUpError == SignUpError.EmailAlreadyExists)
                                            {
                                                return;
                                            }
                                        }
                                        if (historyMem != null)
                                        {
                                            App.member.FirstName = historyMem.FirstName;
                                            App.member.LastName = historyMem.LastName;
                                            App.member.ScreenName = historyMem.ScreenName;
                                            // Screen-name rule: a screen name starting with "U_"
                                            // is replaced by "First Last" when the first name is
                                            // not blank. For example, with FirstName "A" and
                                            // LastName "B" it becomes "A B", and with a null
                                            // LastName it becomes "A" because Trim drops the
                                            // trailing space.
                                            if (historyMem.ScreenName != null)
                                            {
                                                if (historyMem.ScreenName.StartsWith("U_"))
                                                {
                                                    if (historyMem.FirstName != null && historyMem.FirstName != "" && historyMem.FirstName.Trim() != "")
                                                    {
                                                        App.member.ScreenName = (historyMem.FirstName + " " + historyMem.LastName).Trim();
                                                    }
                                                }

                                            }
                                            else
                                            {
                                                // A null screen name is always rebuilt from the
                                                // names. If both names are null the result is an
                                                // empty string.
                                                App.member.ScreenName = (historyMem.FirstName + " " + historyMem.LastName).Trim();
                                            }
                                           
                                            App.member.PrimaryCurrency = historyMem.PrimaryCurrency;
                                            App.member.UserType = historyMem.UserType;

                                            AppObject.member = App.member;


                                            // This branch navigates without the messenger
                                            // processing that the renewal branch runs.
                                            RedirectToHomePageAfterProcessing();
                                        }
                                    }
                                    // The local accessToken variable is not reassigned by the
                                    // branch above, so this runs only when a token was already
                                    // cached.
                                    if (accessToken != null)
                                    {
                                        //check if access token is expired or still valid
                                        Token exToken = new Token();
                                        exToken.UserId = Convert.ToString(accessToken.UserId);
                                        exToken.Id = Convert.ToString(accessToken.AccessTokenId);
                                        exToken.AccessToken = accessToken.Access_Token;
                                        exToken.CreatedOn = accessToken.CreatedOn;
                                        // The cached token, including its CreatedOn, is sent for
                                        // renewal. A null reply means no sign-in and no
                                        // navigation.
                                        var newToken = await _DataService.GenerateNewAccessToken(exToken);
                                        if (newToken != null)
                                        {
                                            // The update result decides navigation at the end of
                                            // the branch. The profile fill and messenger
                                            // processing still run when it is false, but the user
                                            // is not moved on.
                                            bool updtstatus = await UpdateAccessTokenInLocalDB(newToken, accessToken);

                                            //info to other pages in same session directly via App object
                                            //signup info
                                            App.member = new Member();

                                            App.member.Id = newToken.UserId;
                                            App.member.AccessToken = newToken.AccessToken;
                                            // Convert.ToInt64 throws FormatException for an id
                                            // that is not a number. The outer catch swallows it,
                                            // so the user simply stays on this page.
                                            App.member.AccessTokenId = Convert.ToInt64(newToken.Id);

                                            Member historyMem = new Member();

                                            historyMem = await _DataService.GetUserSignUpInfo(newToken);
                                            if (historyMem != null)
                                            {
                                                if (historyMem.SignUpError != null && historyMem.SignUpError == SignUpError.EmailAlreadyExists)
                                                {
                                                    return;
                                                }
                                            }
                                            // Unlike the first branch, a null profile does not
                                            // stop this one. The user is still signed in with only
                                            // id and token set on App.member.
                                            if (historyMem != null)
                                            {
                                                App.member.FirstName = historyMem.FirstName;
                                                App.member.LastName = historyMem.LastName;
                                                App.member.ScreenName = historyMem.ScreenName;
                                                if (historyMem.ScreenName != null)
                                                {
                                                    if (historyMem.ScreenName.StartsWith("U_"))
                                                    {
                                                        if (historyMem.FirstName != null && historyMem.FirstName != "" && historyMem.FirstName.Trim() != "")
                                                        {
                                                            App.member.ScreenName = (historyMem.FirstName + " " + historyMem.LastName).Trim();
                                                        }
                                                    }

                                                }
                                                else
                                                {
                                                    App.member.ScreenName = (historyMem.FirstName + " " + historyMem.LastName).Trim();
                                                }
                                                App.member.PrimaryCurrency = historyMem.PrimaryCurrency;
                                                App.member.UserType = historyMem.UserType;
                                            }



                                            //after this execute sending messenger info
                                            clsMessengerInfo ObjclsMessengerInfo = new clsMessengerInfo();
                                            // Runs only on the renewal path, and before
                                            // AppObject.member is updated on the next lines.
                                            await ObjclsMessengerInfo.DoRequiredProcessingAfterSignIn();


                                            AppObject.member = App.member;

                                            if (updtstatus == true)
                                            {
                                                RedirectToHomePageAfterProcessing();
                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    // The newest login row has a logout time, so the user signed
                                    // out last time and must sign in by hand.
                                    blnIsUserSignedIn = false;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception exp)
            {
                // Only a connection failure wrapped as the inner exception marks the internet as
                // unavailable. Every other exception is swallowed and leaves the user on the
                // sign-in screen.
                if (exp.InnerException is WebException && ((WebException)exp.InnerException).Status == WebExceptionStatus.ConnectFailure)
                {
                    IsInternetAvailable = false;
                }
            }
            finally
            {
                // Release the busy indicator, ok or not there was a result
                IsBusyOnLoad = false;
            }
        }

        #region local database methods

        /// <summary>
        /// Convert.ToInt64 turns a null uid into 0 and throws FormatException for text that is not
        /// a number.
        /// </summary>
        public async Task<Login> GetLoginOfSpecificUserFromLocalDB(string uid)
        {
            return await App.MyLocalDatabase.GetLoginOfSpecificUser(Convert.ToInt64(uid));
        }

        public async Task<AccessToken> GetAccessTokenOfSpecificUserFromLocalDB(string uid)
        {
            return await App.MyLocalDatabase.GetAccessTokenOfSpecificUser(Convert.ToInt64(uid));
        }

        /// <summary>
        /// A row with a UTC LoginOn and null LogoutOn is what IsUserAlreadySignedIn treats as a
        /// still-signed-in user on the next launch.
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
        /// Both token.UserId and token.Id must be numeric strings, or Convert.ToInt64 throws before
        /// anything is written.
        /// </summary>
        public async Task<bool> InsertAccessTokenInLocalDB(Token token)
        {
            AccessToken _accessToken = new AccessToken();
            _accessToken.UserId = Convert.ToInt64(token.UserId);
            _accessToken.AccessTokenId = Convert.ToInt64(token.Id);
            _accessToken.Access_Token = token.AccessToken;

            return await App.MyLocalDatabase.AddAccessToken(_accessToken);
        }

        /// <summary>
        /// The passed row is changed in place, so the caller's object also holds the new token text
        /// and id. Its UserId and CreatedOn are left as they were.
        /// </summary>
        public async Task<bool> UpdateAccessTokenInLocalDB(Token token, AccessToken accessToken)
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

        private bool blnIsUserSignedIn;

        #region navigation methods

        /// <summary>
        /// Copies App.member into AppObject.member again before navigating, so the root page sees
        /// the current member even if a caller skipped that step.
        /// </summary>
        public void RedirectToHomePageAfterProcessing()
        {
            AppObject.member = App.member;
            GoToHomePageNew();

        }

        public void GoToHomePageNew()
        {
            // Unlike RedirectToHomePageAfterProcessing, this does not sync AppObject.member.
            // Callers reaching it directly, such as InsertUserInfo, set that member themselves
            // first.
            App.GoToRootSolo(ReturnPageObj);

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
        #region Get Client Balance
        Xamarin.Forms.Command getClientCurrentBalanceCommand;
        public Xamarin.Forms.Command GetClientCurrentBalanceCommand
        {
            get
            {
                // Created lazily once, so ChangeCanExecute is always raised on the same instance
                // the view is bound to.
                return getClientCurrentBalanceCommand ?? (getClientCurrentBalanceCommand = new Xamarin.Forms.Command(ExecuteGetClientCurrentBalanceCommand));
            }
        }

        /// <summary>
        /// The IsBusy guard drops a second tap while a fetch runs. IsBusy is shared with the
        /// Facebook commands, so a fetch also blocks them and the other way round.
        /// </summary>
        async void ExecuteGetClientCurrentBalanceCommand()
        {

            if (IsBusy)
                return;
            IsBusy = true;
            GetClientCurrentBalanceCommand.ChangeCanExecute();
            try
            {
                // App.member must already be set. A null member or a failed call lands in the
                // catch, which shows a message and keeps the previously cached balance.
                billingAccountInfo = await _DataService.GetCurrentBalance(App.member.Id, FetchBillingInfo.Details);
                clientBalanceINR = billingAccountInfo.ClientBalanceINR;
                App.appObject.ClientBalanceINR = clientBalanceINR;
            }
            catch (Exception)
            {
                ErrorMessage = "Unable to fetch current balance.";
            }
            // Reached on every path, because the catch above handles every exception without
            // rethrowing.
            IsBusy = false;
            GetClientCurrentBalanceCommand.ChangeCanExecute();
        }
        #endregion



        #endregion

        public async Task<string> IsMessengerInfoExists()
        {
            // Both null and empty are mapped to null, so callers test a single value.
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

        #region FB Authentication
        Xamarin.Forms.Command connectWithFacebookCommand;
        public Xamarin.Forms.Command ConnectWithFacebookCommand
        {
            get
            {
                return connectWithFacebookCommand ?? (connectWithFacebookCommand = new Xamarin.Forms.Command(ExecuteConnectWithFacebookCommand));
            }
        }

        /// <summary>
        /// Guarded by the same IsBusy flag. The profile page gets a new view model sharing this
        /// Navigation, and any push exception is swallowed, with the flag released in finally.
        /// </summary>
        async void ExecuteConnectWithFacebookCommand()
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
        /// This method executes when FB login button is pressed on UI
        /// </summary>
        void FacebookLogin()
        {
            // The previous error is cleared and any Facebook session is ended first, so each
            // attempt starts fresh and IsLoggedIn stays false until the callback runs.
            ErrorFacebookLogin = "";
            FacebookLogout();
            _facebookService?.Login(OnFacebookLoginCompleted);
        }

        void FacebookLogout()
        {
            _facebookService?.Logout();
            IsLoggedIn = false;
        }

        /// <summary>
        /// An empty or null email shows an error and sets IsLoggedIn, but registers nothing with
        /// the server and does not navigate. Only a non-empty email continues to InsertUserInfo.
        /// </summary>
        async void OnFacebookLoginCompleted(BraroVan.Models.Facebook.FacebookUser facebookUser, Exception exception)
        {
            if (exception == null)
            {
                FacebookUser = facebookUser;
                if(FacebookUser.Email==null || FacebookUser.Email=="")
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
            else
            {
                ErrorFacebookLogin = "Error connecting via Facebook.";
            }
        }
        private async Task InsertUserInfo()
        {
            // Set only after the token step succeeds; the finally block uses it to decide whether
            // to navigate.
            bool IsProcessCompleted = false;
            try
            {
                IsBusy = true;

                DataService _DataService = new DataService();

                Member _member = new Member();
                _member.FirstName = FacebookUser.FirstName;
                _member.LastName = FacebookUser.LastName;
                _member.FBUserId = FacebookUser.Id;

                // An empty gender is stored as null, so the server gets null rather than an empty
                // string.
                if(FacebookUser.Gender==null || FacebookUser.Gender=="")
                {
                    _member.Gender = null;
                }
                else
                {
                    _member.Gender = FacebookUser.Gender;
                }

                _member.EmailAddress = FacebookUser.Email;
                _member.SiteId = App.SiteId;
                _member.SignUpMode = SignUpMode.Social;
                _member.SignUpSocialSite = SignUpSocialSite.FB;
                _member.MessengerId = AppObject.MessengerId;



                // Two replies count as a usable account: Success, or Failed with
                // EmailAlreadyExists. Any other reply sets the error text below and returns.
                Member _RetMember = await _DataService.AddMe(_member);
                bool emailexists = false;

                if (_RetMember.ReturnStatus == ReturnStatus.Success)
                {
                    // Screen name is "First Last". Only an empty LastName is skipped, so FirstName
                    // "A" with LastName "" gives "A", and LastName "B" gives "A B".
                    _member.ScreenName = _member.FirstName;
                    if (_member.LastName != "")
                    {
                        _member.ScreenName += " " + _member.LastName;


                    }
                    _member.Id = _RetMember.Id;
                    _member.UserType = _RetMember.UserType;

                    emailexists = true;
                }
                else if (_RetMember.ReturnStatus == ReturnStatus.Failed)
                {
                    if (_RetMember.SignUpError != null && (SignUpError)_RetMember.SignUpError == SignUpError.EmailAlreadyExists)
                    {
                        // For an existing account the server's stored screen name is preferred
                        // when it is not empty.
                        if(_RetMember.ScreenName != null && _RetMember.ScreenName != "")
                        {
                            _member.ScreenName = _RetMember.ScreenName;
                        }
                        else
                        {
                            _member.ScreenName = _member.FirstName;
                            if (_member.LastName != "")
                            {
                                _member.ScreenName += " " + _member.LastName;


                            }
                        }

                        _member.Id = _RetMember.Id;
                        _member.UserType = _RetMember.UserType;

                        emailexists = true;
                    }
                }
                if (!emailexists)
                {
                    ErrorFacebookLogin = "Error connecting via Facebook.";
                    // Returning inside try still runs the finally block, which clears IsBusy
                    // without navigating.
                    return;
                }
                Login _login = new Login();
                // By this point emailexists is always true, since the false case has already
                // returned.
                if (emailexists)
                {
                    //After successful login (why above condition? because we also login the user even if email already exists.
                    //insert login info in local database
                    App.member = _member;
                    AppObject.member = App.member;

                    // The user's row is reused if present, by clearing LogoutOn and restamping
                    // LoginOn, or added otherwise. Either way the next launch sees a signed-in
                    // user.
                    _login = await GetLoginOfSpecificUserFromLocalDB(App.member.Id);
                    if (_login != null)
                    {
                        _login.LoginOn = DateTime.UtcNow;
                        _login.LogoutOn = null;
                        bool IsLoginUpdated = await UpdateLoginInLocalDB(_login);
                    }
                    else
                    {
                        // Calls the string overload defined at the end of the class, which builds
                        // the same row as the Token overload.
                        await InsertLoginInLocalDB(App.member.Id);
                    }


                }

                AccessToken existingAccessToken = await App.MyLocalDatabase.ReadMostRecentAccessToken(Convert.ToInt64(App.member.Id));
                if (existingAccessToken == null)
                {
                    //in this case create a new access token with server
                    //create a token object and insert access token in local database cachec
                    Token _Token = new Token();
                    // The new token is requested by email only, unlike the automatic path, which
                    // uses the user id. This branch caches the token locally without setting it on
                    // App.member.
                    _Token.EmailAddress = FacebookUser.Email;

                    Token _token = await _DataService.GenerateAccessTokenAsync(_Token);

                    await InsertAccessTokenInLocalDB(_token);
                    IsProcessCompleted = true; 

                }
                else
                {
                    Token _Token = new Token();
                    _Token.UserId = Convert.ToString(existingAccessToken.UserId);
                    _Token.Id = Convert.ToString(existingAccessToken.AccessTokenId);
                    _Token.AccessToken = existingAccessToken.Access_Token;
                    _Token.CreatedOn = existingAccessToken.CreatedOn;

                    // A null renewal leaves IsProcessCompleted false, so there is no navigation
                    // and no error text.
                    var newToken = await _DataService.GenerateNewAccessToken(_Token);
                    if (newToken != null)
                    {
                        await UpdateAccessTokenInLocalDB(newToken, existingAccessToken);
                        App.member.AccessToken = newToken.AccessToken;
                        App.member.AccessTokenId = Convert.ToInt64(newToken.Id);
                        IsProcessCompleted = true;
                    }
                }

            }
            catch (Exception)
            {
                // Any failure, including a null reply from AddMe or GenerateAccessTokenAsync,
                // shows the same generic message.
                ErrorFacebookLogin = "Error connecting via Facebook.";
            }
            finally
            {
                IsBusy = false;

                // Navigation happens after IsBusy is cleared and only once a token was stored or
                // renewed.
                if (IsProcessCompleted == true)
                {
                    GoToHomePageNew();
                }

            }
        }


        public async Task<bool> InsertLoginInLocalDB(string uid)
        {
            Login _login = new Login();
            _login.UserId = Convert.ToInt64(uid);
            _login.LoginOn = DateTime.UtcNow;
            _login.LogoutOn = null;

            return await App.MyLocalDatabase.AddLogin(_login);
        }
        #endregion


    }
}
