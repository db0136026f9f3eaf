/*
 * Backs the intro carousel shown at start-up. Unless the page was opened after signing out, it
 * also tries to sign the stored user back in silently. The constructor fills SlideItems and starts
 * OnPageLoad, which calls IsUserAlreadySignedIn. That method ensures the local database exists,
 * checks connectivity, and reads the latest login and its access token. It then gets or refreshes
 * a token through DataService, loads sign-up info into App.member and navigates home. A failed
 * check sets IsErrorConnectingOnLoad, and RetryCommand reruns the same check.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BraroVan.BLL;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels.Base;
using Xamarin.Forms;
using BraroVan.Views;
using BraroVan.Helpers;
using BraroVan.Helpers.General;
using Xamarin.Essentials;
using BraroVan.classes;

namespace BraroVan.ViewModels.Splash
{
    public class IntroShowViewModel : BaseViewModel
    {
        #region Public Properties

        public string Name => "Sign In";

        /// <summary>
        /// True while IsUserAlreadySignedIn runs. RetryCommand refuses to start while it is set.
        /// </summary>
        private bool isBusyOnLoad;
        public bool IsBusyOnLoad
        {
            get => isBusyOnLoad;
            set
            {
                isBusyOnLoad = value;
                OnPropertyChanged(nameof(IsBusyOnLoad));
            }
        }

        /// <summary>
        /// Cleared at the start of each sign-in check and set when the check throws, for example on
        /// the connectivity WebException.
        /// </summary>
        private bool isErrorConnectingOnLoad;
        public bool IsErrorConnectingOnLoad
        {
            get => isErrorConnectingOnLoad;
            set
            {
                isErrorConnectingOnLoad = value;
                OnPropertyChanged(nameof(IsErrorConnectingOnLoad));
            }
        }
        private bool isPresentingLoginUI;
        public bool IsPresentingLoginUI
        {
            get => isPresentingLoginUI;
            set
            {
                isPresentingLoginUI = value;
                OnPropertyChanged(nameof(IsPresentingLoginUI));
            }
        }

        private string errorMessage;
        public string ErrorMessage
        {
            get => errorMessage;
            set
            {
                errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }


        /// <summary>
        /// Taken from the constructor argument. When true, OnPageLoad skips the automatic sign-in
        /// check and the user stays on the intro.
        /// </summary>
        private bool comingFromSignOut;
        public bool ComingFromSignOut
        {
            get => comingFromSignOut;
            set
            {
                comingFromSignOut = value;
            }
        }

        private MainViewIconVisibility mainViewIconVisibility;
        public MainViewIconVisibility MainViewIconVisibility
        {
            get => mainViewIconVisibility;
            set
            {
                mainViewIconVisibility = value;
                OnPropertyChanged(nameof(MainViewIconVisibility));
            }
        }

        /// <summary>
        /// Filled once in the constructor with five slides. The setter raises no change
        /// notification, so only in-place changes to the collection reach the view.
        /// </summary>
        private ObservableCollection<SlideItem> _SlideItems;
        public ObservableCollection<SlideItem> SlideItems
        {
            get => _SlideItems;
            set
            {
                _SlideItems = value;
            }
        }


        #endregion
        #region Private fields

        private readonly DataService _DataService;
        /// <summary>
        /// Balance read by the balance command and copied into App.appObject.ClientBalanceINR.
        /// </summary>
        private decimal clientBalanceINR;
        BillingAccountInfo billingAccountInfo;
        private EventAggregator eventAggregator;
        private bool blnIsUserSignedIn;
        #endregion

        #region Constructor

        public IntroShowViewModel(bool _ComingFromSignOut = false, Xamarin.Forms.INavigation navigation = null) : base(navigation)
        {
            #region user icon on header
            Title = "Sign in";

            #endregion

            #region Base values
            _DataService = new DataService();

            IsErrorConnectingOnLoad = false;
            ComingFromSignOut = _ComingFromSignOut;
            SlideItems = new ObservableCollection<SlideItem>();
            #endregion

            // Prefix for slide image names. It is empty on Android and iOS and "Images/" on UWP,
            // so UWP gives "Images/IntroPageCategory.png". Any other platform throws before the
            // slides are built.
            string vPathToResource = "";
            #region Platform specific code

            switch (Xamarin.Forms.Device.RuntimePlatform)
            {
                case Device.Android:
                    {
                        vPathToResource = "";
                        break;
                    }
                case Device.iOS:
                    {
                        vPathToResource = "";
                        break;

                    }
                case Device.UWP:
                    {
                        vPathToResource = "Images/";
                        break;
                    }

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The first and last slides set ShowLogoTemplate, the first with LogoImage and the
            // last with InPlaceOfLogoImage. The middle three use Image instead.
            SlideItems.Add(new SlideItem
            {
                Caption = "Welcome to Umastro",
                SubCaption = "The leading platform for providing astrology, tarot and spiritual services.",
                LogoImage = vPathToResource + "IconX.png",//available in platform folder
                ShowLogoTemplate = true,
            });
            SlideItems.Add(new SlideItem
            {
                Caption = "Choose a category",
                Image = vPathToResource + "IntroPageCategory.png",
                SubCaption = "Love & relationships, astrology, tarot reading, career forecast & more..",
            });
            SlideItems.Add(new SlideItem
            {
                Caption = "Choose an advisor",
                Image = vPathToResource + "IntroPageExpert.png",
                SubCaption = "Listening to your instinct and selecting advisor is a good start.",
            });
            SlideItems.Add(new SlideItem
            {
                Caption = "Start your reading",
                Image = vPathToResource + "IntroPageStartReading.png",
                SubCaption = "Let your questions be adddressed by advisors..",
            });
            SlideItems.Add(new SlideItem
            {
                Caption = "Start your chat free",
                SubCaption = "First 3 minutes free when ever contacting a new advisor.",
                InPlaceOfLogoImage = vPathToResource + "IntroPageThreeMin.png",
                ShowLogoTemplate = true,
            });
            #endregion

            // Started without awaiting, so the constructor returns before the sign-in check
            // finishes.
            OnPageLoad();
        }

        /// <summary>
        /// With the default delay of 1, or any value up to 1, the check starts at once. A larger
        /// value waits that many milliseconds first, so 2000 gives a two-second pause. Because
        /// IsUserAlreadySignedIn is async void, the returned task completes before the check itself
        /// does.
        /// </summary>
        public async Task OnPageLoad(int millisecondsdelay = 1)
        {
            if (millisecondsdelay > 1)
            {
                await Task.Delay(millisecondsdelay);
                if (ComingFromSignOut == false) IsUserAlreadySignedIn();
            }
            else if (ComingFromSignOut == false) IsUserAlreadySignedIn();
        }


        #endregion

        #region Method To determine if a user already signed in


        /// <summary>
        /// Callers cannot await this async void method, and all its exceptions are handled inside
        /// it. Every early return still passes through the finally block, which clears
        /// IsBusyOnLoad.
        /// </summary>
        async void IsUserAlreadySignedIn()
        {
            bool blnRedirectToHomePage = false;
            try
            {
                IsBusyOnLoad = true;
                IsErrorConnectingOnLoad = false;
                // The database is created and its tables initialized once. The flag is set only
                // after InitializeTables succeeds, so a failure leaves it false and a retry tries
                // again.
                if(App.IsLocalDbExists == false) //this will create DB if not exists
                {
                    #region Platform specific code
                    App.myLocalDatabase =
                        new LocalDataBase(DependencyService.Get<IFileHelper>().GetLocalFilePath("UmastroLite.db3"));
                    await App.MyLocalDatabase.InitializeTables();
                    App.IsLocalDbExists = true;
                    #endregion
                }

                if (App.IsLocalDbExists == false) return;

                // Local API targets get a second chance: when the device reports no connection, a
                // 5-second reachability probe of the web API URL decides. Other targets fail as
                // soon as App.IsConnected is false.
                if (AppObject._UseWebApiUrl == UseWebApiUrl.Local || AppObject._UseWebApiUrl == UseWebApiUrl.LocalSecured)
                {
                    //for local check internet connection using connectivity
                    if (App.IsConnected == false)
                    {
                        var timeout = new TimeSpan(0,0,5);
                        if(await App.IsRemoteHostReachable(AppObject.appUrl.webApiUrl,timeout) == false){
                            // Thrown with ConnectFailure status so the catch block recognises it
                            // and clears IsInternetAvailable.
                            throw new System.Net.WebException("Internet connection not available", System.Net.WebExceptionStatus.ConnectFailure);
                        }
                    }

                }
                else {
                    if (App.IsConnected == false)
                    {
                        throw new System.Net.WebException("Internet connection not available", System.Net.WebExceptionStatus.ConnectFailure);
                    }

                }


                if (App.IsLocalDbExists == true  && blnRedirectToHomePage == false)
                {
                    //Determine logindone or login not done
                    var login = await App.MyLocalDatabase.ReadMostRecentLogin();
                    // A latest login with a positive user id and no LogoutOn counts as still
                    // signed in. A recorded logout returns without navigating.
                    if (login != null && login.UserId > 0)
                    {
                        if (!login.LogoutOn.HasValue)
                        {
                            //check access token
                            var accesstoken = await App.MyLocalDatabase.ReadMostRecentAccessToken(login.UserId);
                            // With no stored token, a new one is requested for the user id before
                            // the user's details are loaded.
                            if (accesstoken == null)
                            {
                                // access token not available
                                // let's try to create new access token
                                var tokenpost = new Token()
                                {
                                    UserId = Convert.ToString(login.UserId),
                                };
                                Token token = await _DataService.GenerateAccessTokenAsync(tokenpost);
                                if (token != null)
                                {
                                    long tokenid = 0;
                                    // The token is saved only when its id parses to a positive
                                    // number. An id of zero or less stops the whole check. An
                                    // unparsable id, or a null token, skips the save and continues
                                    // to the user-detail call.
                                    if (Int64.TryParse(token.Id, out tokenid))
                                    {
                                        if (tokenid > 0)
                                        {
                                            //save access token in db
                                            await InsertAccessTokenInLocalDB(token);
                                        }
                                        else
                                        {
                                            return;
                                        }
                                    }
                                }

                                var tokenpostForGetUserDetail = new Token()
                                {
                                    UserId = Convert.ToString(login.UserId),
                                };
                                //try to get user detail
                                Member result1 = new Member();
                                result1 =await _DataService.GetUserSignUpInfo(tokenpostForGetUserDetail);
                                if(result1!=null)
                                {
                                   
                                    // A user whose OTP verification is not done stays on the intro
                                    // page.
                                    if(result1.SignUpError.HasValue && result1.SignUpError == SignUpError.OTPVerificationNotDone)
                                    {
                                        return;
                                    }
                                }
                                if (result1 != null)
                                {
                                    var ojSignupInfo = new clsMember();
                                    ojSignupInfo.AssignSignUpInfoToMember(result1);
                                    // In this branch, navigation happens whether or not a new
                                    // token was saved above.
                                    AppObject.member = App.member;
                                    GoToHomePage();
                                }

                            }
                            // Exclusive with the branch above, because accesstoken is not
                            // reassigned there. The stored user id, token id, token text and
                            // creation time are sent to obtain a replacement token.
                            if (accesstoken != null)
                            {

                                // perform get new token step
                                #region refresh the tokens
                                //prepare prerequisites for api call to get new tokens
                                var tokenpost = new Token()
                                {
                                    UserId = Convert.ToString(accesstoken.UserId),
                                    Id = Convert.ToString(accesstoken.AccessTokenId),
                                    AccessToken = accesstoken.Access_Token,
                                    CreatedOn = accesstoken.CreatedOn,
                                };
                                //get new access token
                                Token newToken = await _DataService.GenerateNewAccessToken(tokenpost);

                                //if new token available
                                if (newToken != null)
                                {
                                    //update access token in db
                                    bool updtstatus = await UpdateAccessTokenInLocalDB(newToken, accesstoken);

                                    // App.member is created if missing and given the refreshed
                                    // user id, token id and token text.
                                    if (App.member == null) App.member = new Member();
                                    App.member.Id = newToken.UserId;

                                    long accessTokenId = 0;
                                    // The token id is stored only when it parses as a long.
                                    // Otherwise App.member keeps its previous AccessTokenId.
                                    if (newToken.Id != null)
                                        if (long.TryParse(newToken.Id, out accessTokenId))
                                            App.member.AccessTokenId = accessTokenId;

                                    App.member.AccessToken = newToken.AccessToken;

                                    //more secure environments
                                    if(AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecured || AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecuredTestOnDevDB || AppObject._UseWebApiUrl == UseWebApiUrl.ProductionSecuredTestOnRealDB || AppObject._UseWebApiUrl == UseWebApiUrl.LocalSecured)
                                    {
                                        // The secured API targets also need a web API token. If it
                                        // cannot be obtained, the check stops without navigating.
                                        var webtoken = new WebApiToken();
                                        if(await webtoken.GenerateWebApiTokenForSignInViewModel() == false)
                                        {
                                            return;
                                        }
                                    }

                                    //try to get user detail
                                    Member result1 = new Member();
                                    result1 = await _DataService.GetUserSignUpInfo(newToken);
                                    if (result1 != null)
                                    {

                                        // An incomplete OTP verification again stops before any
                                        // navigation.
                                        if (result1.SignUpError.HasValue && result1.SignUpError == SignUpError.OTPVerificationNotDone)
                                        {
                                            return;
                                        }
                                    }
                                    if (result1 != null)
                                    {
                                        // The id just taken from the refreshed token overwrites
                                        // the sign-up result's Id before the info is assigned.
                                        result1.Id = App.member.Id;
                                        var ojSignupInfo = new clsMember();
                                        ojSignupInfo.AssignSignUpInfoToMember(result1);
                                    }

                                    //get chat session values of the current user after sign in
                                    var objChatSessionInfoPostedInMessengerInfo = new clsMessengerInfo();
                                    // Chat session processing for the signed-in user finishes
                                    // before any navigation.
                                    await objChatSessionInfoPostedInMessengerInfo.DoRequiredProcessingAfterSignIn();
                                   
                                    AppObject.member = App.member;
                                    //Go to home page only once
                                    if (updtstatus == true)
                                    {
                                        // Reached only when UpdateAccessTokenInLocalDB reported
                                        // success. A failed update leaves the user on the intro
                                        // page even though App.member has been filled.
                                        GoToHomePage();
                                        return;
                                    }
                                    
                                }
                                #endregion

                            }
                        }
                        else
                        {
                            //user is not signed in 
                            blnIsUserSignedIn = false;
                            return;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // Any exception marks a connection error for the page. IsInternetAvailable is
                // cleared only for a ConnectFailure WebException, whether thrown directly or
                // carried as the inner exception.
                IsErrorConnectingOnLoad = true;
                if (((ex as System.Net.WebException) ?? (ex.InnerException as System.Net.WebException)) is System.Net.WebException webException
                    && webException.Status == System.Net.WebExceptionStatus.ConnectFailure)
                {
                    IsInternetAvailable = false;
                }
                return;
            }
            finally
            {
                IsBusyOnLoad = false;
            }

        }

        /// <summary>
        /// Convert.ToInt64 throws a FormatException for a non-numeric uid and yields 0 for null.
        /// </summary>
        public async Task<Login> GetLoginOfSpecificUser(string uid)
        {
            return await App.MyLocalDatabase.GetLoginOfSpecificUser(Convert.ToInt64(uid));
        }

        public async Task<AccessToken> GetAccessTokenOfSpecificUser(string uid)
        {
            return await App.MyLocalDatabase.GetAccessTokenOfSpecificUser(Convert.ToInt64(uid));
        }

        /// <summary>
        /// Writes a login row stamped with the current UTC time and no logout. The sign-in check
        /// reads such a row as still signed in.
        /// </summary>
        public async Task<bool> InsertLoginInLocalDB(Token token)
        {
            var newlogin = new Login()
            {
                UserId = Convert.ToInt64(token.UserId),
                LoginOn = DateTime.UtcNow,
                LogoutOn = null,
            };

            return await App.MyLocalDatabase.AddLogin(newlogin);
        }
        public async Task<bool> UpdateLoginInLocalDB(Login login)
        {
            return await App.MyLocalDatabase.UpdateLogin(login);
        }

        /// <summary>
        /// Stores a freshly generated token as a new row. Convert.ToInt64 throws if token.Id is not
        /// numeric; the sign-in check calls this only after the id parsed to a positive value.
        /// </summary>
        public async Task<bool> InsertAccessTokenInLocalDB(Token token)
        {
            var newAccessToken = new AccessToken()
            {
                UserId = Convert.ToInt64(token.UserId),
                AccessTokenId = Convert.ToInt64(token.Id),
                Access_Token = token.AccessToken
            };
            return await App.MyLocalDatabase.AddAccessToken(newAccessToken);
        }
        /// <summary>
        /// Changes the passed row in place, so the caller's AccessToken object also carries the new
        /// values, then saves it. The returned bool decides whether the refresh branch navigates
        /// home.
        /// </summary>
        public async Task<bool> UpdateAccessTokenInLocalDB(Token token, AccessToken accessToken)
        {
            accessToken.Access_Token = token.AccessToken;
            accessToken.AccessTokenId = Convert.ToInt64(token.Id);
            return await App.MyLocalDatabase.UpdateAccessToken(accessToken);
        }
        bool IsLocalDBExists()
        {
            if (App.IsLocalDbExists)
                return true;
            return false;
        }

        #endregion

        #region Navigation

        public void GoToHomePage()
        {
            var flags = new MainViewIconVisibility();
            flags.IsBackButtonVisible = false;
            flags.IsMenuIconVisible = true;
            flags.IsOnPageMenuBarVisible = true;

            App.GoToRootSolo(ReturnPageObj);
        }

        public void GoToForgotPassPage()
        {
            var flags = new MainViewIconVisibility();
            flags.IsBackButtonVisible = true;
            flags.IsMenuIconVisible = false;
            flags.IsOnPageMenuBarVisible = false;
        }

        public void GoToSignUpPage()
        {
            var flags = new MainViewIconVisibility();
            flags.IsBackButtonVisible = true;
            flags.IsMenuIconVisible = false;
            flags.IsOnPageMenuBarVisible = false;
        }

        #endregion

        #region Commands

        private Xamarin.Forms.Command getClientCurrentBalanceCommand;
        public Xamarin.Forms.Command GetClientCurrentBalanceCommand => getClientCurrentBalanceCommand ?? (getClientCurrentBalanceCommand = new Xamarin.Forms.Command(ExecuteGetClientCurrentBalanceCommand));

        /// <summary>
        /// Reads the client balance for App.member.Id and copies it into App.appObject. Any
        /// failure, including a null App.member, is swallowed: the previous values stay and IsBusy
        /// is still cleared.
        /// </summary>
        async void ExecuteGetClientCurrentBalanceCommand()
        {
            if (IsBusy == true)
            {
                //do not do next step just exit do nothing
                return ;

            }
            IsBusy = true;
            GetClientCurrentBalanceCommand.ChangeCanExecute();

            try
            {
                billingAccountInfo = await _DataService.GetCurrentBalance(
                   App.member.Id,
                   FetchBillingInfo.Client);

                clientBalanceINR = billingAccountInfo.ClientBalanceINR;
                //global pipeline
                App.appObject.ClientBalanceINR = this.clientBalanceINR;
            }
            catch (Exception ex)
            {
            }
            IsBusy = false;

            GetClientCurrentBalanceCommand.ChangeCanExecute();

        }



        private Xamarin.Forms.Command retryCommand;
        public Xamarin.Forms.Command RetryCommand => retryCommand ?? (retryCommand = new Xamarin.Forms.Command(ExecuteRetryCommand));

        /// <summary>
        /// Refuses to start while a command or the load check is running. IsUserAlreadySignedIn is
        /// not awaited, so IsBusy clears almost at once while IsBusyOnLoad tracks the actual check.
        /// </summary>
        async void ExecuteRetryCommand()
        {
            if (IsBusy || IsBusyOnLoad)
            {
                return;
            }
            IsBusy = true;
            RetryCommand.ChangeCanExecute();
            try
            {
                IsUserAlreadySignedIn();
                return;
            }
            catch (System.Exception ex)
            {
                return;
            }

            finally
            {
                IsBusy = false;
                RetryCommand.ChangeCanExecute();
            }

        }
        #endregion

        /// <summary>
        /// Returns null for both a missing and an empty stored messenger id, so callers need only a
        /// null check.
        /// </summary>
        public async Task<string> IsMessengerInfoExists()
        {
            var existingmessengerid = await App.MyLocalDatabase.ReadMessengerIdAsString();
            if (String.IsNullOrEmpty(existingmessengerid))
            {
                return null;
            }
            else
            {
                return existingmessengerid;
            }
        }

        public async Task<bool> InsertMessengerInfoInLocalDB(obMessenger obMessengertemp)
        {
            return await App.MyLocalDatabase.AddMessengerInfo(obMessengertemp);
        }

        public bool IsValidEmail(string inemail)
        {
            return true;
        }
    }
}
