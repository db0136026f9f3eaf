/*
 * Signs a user in and routes them to the sign-up, forgot-password and Facebook pages. The sign-in
 * handler validates the email and password and requests an access token from the data service. It
 * then checks the credentials, either through the authentication service or by requesting a web
 * API token, depending on the configured API mode. On success it initializes the app, fills
 * App.member, records login and token rows in the local DB, loads the user's sign-up info and
 * redirects home. ViewModel.IsBusy keeps sign-in attempts from overlapping, and
 * ViewModel.ErrorMessage carries failures to the view.
 */
using BraroVan.BLL;
using BraroVan.Helpers;
using BraroVan.Models;
using BraroVan.Pages;
using BraroVan.Pages.Splash;
using BraroVan.Services;
using BraroVan.Statics;
using BraroVan.ViewModels;
using BraroVan.ViewModels.SignInN;
using BraroVan.ViewModels.Splash;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.SignInN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInNPage : SignInNPageXaml
    {
        /// <summary>
        /// Created in the constructor. The data service supplies tokens and user info; the
        /// authentication service checks credentials and holds the authenticated flag.
        /// </summary>
        readonly IAuthenticationService _AuthenticationService;
        readonly IDataService _DataService;
        public SignInNPage()
        {
            InitializeComponent();

            _AuthenticationService = new AuthenticationService();
            _DataService = new DataService();
        }
        protected override async void OnAppearing()
        {

            base.OnAppearing();
            // Each time the page appears, the navigation page drops any sign-up pages from the
            // stack. This cast assumes MainPage is a CRMNavigationPage and throws otherwise.
            await((CRMNavigationPage)App.CurrentApp.MainPage).RemoveSignUpPagesIfExist();
        }
       
        
       
        bool isPageBusy = false;
        async void OnButtonGoToSignUpPageClicked(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            // The button stays disabled while the push is awaited, so repeated taps can't stack
            // several sign-up pages.
            btn.IsEnabled = false;
            await this.Navigation.PushAsync(new SignUpNPage()
            {
                BindingContext = new SignUpNViewModel(this.Navigation)
                {
                    Navigation = Navigation,
                    ReturnPageObj=ViewModel.ReturnPageObj
                }
            });
            btn.IsEnabled = true;
            // Once the sign-up page is pushed, the RemoveSignInPages key is broadcast through
            // MessagingCenter so subscribers can react to it.
            MessagingCenter.Send<MessageCentreClass>(new MessageCentreClass(), System.Convert.ToString(MessagingKeys.RemoveSignInPages));
        }
        async void OnButtonGoToForgotPassPageClicked(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            // Same guard as the sign-up button: disabled only for the duration of the push.
            btn.IsEnabled = false;
            await this.Navigation.PushAsync(new ForgotPassPage()
            {
                BindingContext = new ForgotPassViewModel(this.Navigation)
                {
                    Navigation = Navigation,
                },
            });
            btn.IsEnabled = true;
        }
        async void OnSignUpClicked(object sender, System.EventArgs e)
        {
            Label lbl = (Label)sender;
            // Label-tap variant of the sign-up navigation. Navigation exceptions are swallowed,
            // and finally re-enables the label whether or not the push succeeded.
            try
            {

                lbl.IsEnabled = false;
                await this.Navigation.PushAsync(new SignUpNPage()
                {
                    BindingContext = new SignUpNViewModel(this.Navigation)
                    {
                        Navigation = Navigation,
                        ReturnPageObj= ViewModel.ReturnPageObj
                    }
                });
            }
            catch (Exception)
            {
            

            }
            finally
            {
                lbl.IsEnabled = true;
            }

        }
        async void OnForgotPasswordClicked(object sender, System.EventArgs e)
        {
            Label lbl = (Label)sender;
            // Label-tap variant of the forgot-password navigation, with the same
            // swallow-and-re-enable pattern.
            try
            {


                lbl.IsEnabled = false;
                await this.Navigation.PushAsync(new ForgotPassPage()
                {
                    BindingContext = new ForgotPassViewModel(this.Navigation)
                    {
                        Navigation = Navigation,
                    }
                });
            }
            catch (Exception)
            {
              

            }
            finally
            {
                lbl.IsEnabled = true;
            }


        }
       
        
       

        async void OnButtonSignInClicked(object sender, System.EventArgs e)
        {
            Button btn = (Button)sender;
            try
            {
                // Disables the button and starts the sign-in sequence; a synchronous exception
                // shows a generic alert instead.
                btn.IsEnabled = false;
                OnSignInClick();
            }
            catch (Exception ex)
            {
                ex.ToString();
                await DisplayAlert("Login error", "Unable to process your request. Try after some time.", "OK");
               
            }
            finally
            {
                btn.IsEnabled = true;
            }
         
        }
        async void OnSignInClick()
        {            
            // Old messages are cleared first so an earlier failure isn't still shown after a new
            // attempt.
            ViewModel.ErrorMessage = "";
            ViewModel.ErrorFacebookLogin = "";
            // Empty or whitespace input, or an invalid email, ends the attempt without setting any
            // message.
            if (string.IsNullOrWhiteSpace(txtEmail.Text) || string.IsNullOrWhiteSpace(txtPassword.Text))
            {
                return;
            }

            if (!ViewModel.IsValidEmail(txtEmail.Text))
            {
                return;
            }


            // IsBusy blocks a second concurrent run. The finally block clears it, so every return
            // path below releases it.
            if (ViewModel.IsBusy)
            {
                return;
            }

            ViewModel.IsBusy = true;
            try
            {
                Token _accesstoken = new Token();
                _accesstoken.EmailAddress = txtEmail.Text;
                // The token request is made with the email address only; the password is used
                // later in authentication.
                _accesstoken = await _DataService.GenerateAccessTokenAsync(_accesstoken);
                //if generated accesstoken then proceed, otherwise else part updates message
                if (_accesstoken != null)
                {

                    // A UserId of "0" is treated as an unknown account and reported as invalid
                    // credentials.
                    if (_accesstoken.UserId == "0")
                    {
                        ViewModel.ErrorMessage = "Invalid Email Address or Password";
                        return;
                    }

                    else if (_accesstoken.Id == null || _accesstoken.AccessToken == null)
                    {
                        // A token without an Id or AccessToken can't be used by either
                        // authentication path, so the attempt stops with a retry message.
                        ViewModel.ErrorMessage = "Not able to process your request. Please try again.";
                        return;
                    }
                }
                else
                {
                    ViewModel.ErrorMessage = "Not able to process your request. Please try again.";
                    return;
                }

                //Authenticate user phase 1
                bool isAuthenticated = false;

               
                // The four secured API modes exchange credentials for a web API token; every other
                // mode checks them through Authenticate.
                if (AppObject._UseWebApiUrl != UseWebApiUrl.LocalSecured && AppObject._UseWebApiUrl != UseWebApiUrl.ProductionSecured && AppObject._UseWebApiUrl != UseWebApiUrl.ProductionSecuredTestOnDevDB && AppObject._UseWebApiUrl != UseWebApiUrl.ProductionSecuredTestOnRealDB)
                {
                    isAuthenticated = await Authenticate(_accesstoken.AccessToken, _accesstoken.UserId, _accesstoken.Id);


                   
                    if (!isAuthenticated )
                    {
                        // On failed authentication the password box is cleared, so the user must
                        // retype it.
                        txtPassword.Text = "";
                        ViewModel.ErrorMessage = "Invalid Email Address or Password";
                        return;
                    }
                }
                else
                {
                    
                    App.obWpiTokenResp = null;
                    // x records whether a web API token must be requested. With obWpiTokenResp
                    // reset to null just above, x ends up true.
                    bool x = false;
                    if (App.obWpiTokenResp == null)
                    {
                        x = true;
                    }
                    else
                    {
                        if (App.obWpiTokenResp.AccessToken == null)
                        {
                            x = true;
                        }
                        else
                        {
                            if (App.obWpiTokenResp.AccessToken == "")
                            {
                                x = true;
                            }
                            else
                            {
                                x = false;
                            }
                        }
                    }
                    if (x == true)
                    {
                        string s1 = "";
                        string s2 = "";
                        // Credentials are packed as "userId_password" and "tokenId_accessToken".
                        // For example, UserId "42" with password " abc " gives "42_abc", since
                        // Trim removes the surrounding spaces.
                        s1 = _accesstoken.UserId + "_" + txtPassword.Text.Trim();
                        s2 = _accesstoken.Id + "_" + _accesstoken.AccessToken;
                        obWpiTokenResp obWpiToken = await _DataService.GetWebAPIToken(s1, s2);
                        if (obWpiToken.Error != null || obWpiToken.Error != "")
                        {
                            isAuthenticated = false;
                        }
                        if (obWpiToken.Error == "invalid_client")
                        {
                            isAuthenticated = false;
                        }
                        // After these checks, isAuthenticated is true only when Error is null or
                        // empty. Any error text, including "invalid_client", leaves it false.
                        if (obWpiToken.Error == null || obWpiToken.Error == "")
                        {                           
                            isAuthenticated = true;
                        }
                        if (isAuthenticated == false)
                        {
                            txtPassword.Text = "";
                            ViewModel.ErrorMessage = "Invalid Email Address or Password";
                            return;
                        }
                    }
                    else
                    {
                        isAuthenticated = true;
                    }

                }


                if (!isAuthenticated)
                {
                    return;
                }

                //proceed to code below only if athentication successful
                //Authenticate user phase 2
                //save login log and Authentication details to db.
                if (isAuthenticated)
                {
                    //this is to tell main page that we are authenticated
                    _AuthenticationService.IsAuthenticated = true;

                    // The authenticated flag is set before app initialization, and App.member is
                    // filled afterwards; it is created if initialization left it null.
                    await App.InitializeAppOnSignIn();

                    if (App.member == null)
                    {
                        App.member = new Member();
                    }

                    App.member.SiteId = App.SiteId;
                    App.member.Id = _accesstoken.UserId;

                    App.member.AccessToken = _accesstoken.AccessToken;
                    // Convert.ToInt64 throws on a non-numeric Id. The outer catch then shows
                    // "Request processing not completed".
                    App.member.AccessTokenId = Convert.ToInt64(_accesstoken.Id);
                   

                    //save email address to app.member
                    App.member.EmailAddress = txtEmail.Text;

                    //insert login details in login table
                    var login = await ViewModel.GetLoginOfSpecificUserFromLocalDB(_accesstoken.UserId);
                    // An existing login row is reused: LoginOn becomes the current UTC time and
                    // LogoutOn is cleared, marking an open session. Otherwise a new row is built
                    // from the token.
                    if (login != null)
                    {
                        login.LoginOn = DateTime.UtcNow;
                        login.LogoutOn = null;
                        await ViewModel.UpdateLoginInLocalDB(login);
                    }
                    else
                    {
                        await ViewModel.InsertLoginInLocalDB(_accesstoken);
                    }

                    //insert access token in access token table
                    var accToken = await ViewModel.GetAccessTokenOfSpecificUserFromLocalDB(_accesstoken.UserId);
                    // The access-token table uses the same update-or-insert pattern, keyed by
                    // UserId.
                    if (accToken != null)
                    {
                        await ViewModel.UpdateAccessTokenInLocalDB(_accesstoken, accToken);
                    }
                    else
                    {
                        await ViewModel.InsertAccessTokenInLocalDB(_accesstoken);
                    }

                    //End Login Logs and AccessToken Logs  
                }

                    //fetch user basic info details
                    Member member = new Member();
                // If no sign-up info comes back, the profile steps are skipped but the redirect
                // still happens.
                member = await _DataService.GetUserSignUpInfo(_accesstoken);
                if (member != null)
                {
                    clsMember obClsMember = new clsMember();
                    obClsMember.AssignSignUpInfoToMember(member);

                    AppObject.member = App.member;
                    Login login = await ViewModel.GetLoginOfSpecificUserFromLocalDB(_accesstoken.UserId);
                    // App.member.ScreenName is read after the clsMember call and copied onto the
                    // stored login row.
                    login.ScreenName = App.member.ScreenName;
                    await ViewModel.UpdateLoginInLocalDB(login);
                    await _DataService.FetchVisitorCookie(App.member);

                    clsUserOnlineStatus obj = new clsUserOnlineStatus();
                    // Reports an app-open online status for the chat messenger, using the member
                    // Id converted to long.
                    obj.ManageUserMsngrMappingAndSyncOnlineStatus(Convert.ToInt64(App.member.Id), OnlineByMsngr.ChatApp, OnlineStatusByEvent.AppOpen);
                }
                // Reached on both the info-found and no-info paths, after authentication
                // succeeded.
                ViewModel.RedirectToHomePageAfterProcessing();

            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // Any failure in the sequence becomes a generic retry message; the finally block
                // still releases IsBusy.
                ViewModel.ErrorMessage = "Request processing not completed. Try again";
            }
            finally
            {
                ViewModel.IsBusy = false;
            }
        }

        async Task<bool> Authenticate(string _accessToken,string userid,string accesstokenid)
        {
            // Passes the current password box text along with the token values to
            // AuthenticateAsyncNew. It returns true only for a Success status; a null or any other
            // status gives false, and exceptions reach the caller's catch.
            bool success = false;
            try
            {
                Token _accesstoken = new Token();
                AuthReturnStatus? authStatus = (await _AuthenticationService.AuthenticateAsyncNew(userid, txtPassword.Text, _accessToken, accesstokenid)).ReturnStatus;
                if (authStatus == AuthReturnStatus.Success)
                { success = true; }
            }
            catch (Exception ex)
            {
                // Pass the error on to the caller.
                throw;
            }
            return success;
        }

        private async void LoginWithFacebook_Clicked(object sender, EventArgs e)
        {
            // Opens the Facebook profile page with a view model that shares this page's
            // navigation.
            await this.Navigation.PushAsync(new FacebookProfilePage()
            {
                BindingContext = new FacebookProfileViewModel(this.Navigation)
                {
                    Navigation = Navigation
                }
            });
        }
        void ShowPasswordClick(object sender, EventArgs e)
        {
            // Flips the entry's masking and the view model's show-password flag together, keeping
            // them opposite as long as they start that way.
            this.txtPassword.IsPassword = !this.txtPassword.IsPassword;
            this.ViewModel.IsShowPasswordOn = !this.ViewModel.IsShowPasswordOn;
        }
    }
}
