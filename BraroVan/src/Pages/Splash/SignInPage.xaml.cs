/*
 * Drives the sign-in screen: it animates the form in, opens the sign-up, forgot-password and
 * Facebook pages, and runs the email-and-password sign-in. Sign-in first asks the data service for
 * an access token by email, then passes that token, the user id and the typed password to the
 * authentication service. On success it fills the shared App.member, records the login and token
 * in the local database through the view model, copies profile details from the server, fetches
 * the balance and lets the view model move on to the home page. ViewModel.IsBusy guards the flow
 * against a second tap and is cleared in a finally block.
 */
using BraroVan.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BraroVan.Pages.Splash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPage : SignInPageXaml
    {
        #region Fields
        /// <summary>
        /// Resolved through the Xamarin DependencyService in the constructor, so a platform
        /// implementation must be registered for it.
        /// </summary>
        private readonly IAuthenticationService _AuthenticationService;
        /// <summary>
        /// Created directly rather than resolved, and used for the token, profile and balance
        /// requests.
        /// </summary>
        private readonly IDataService _DataService;
        #endregion
        public SignInPage()
        {
            // Must run first so that named controls such as stkContainer, txtEmail and txtPassword
            // exist before any handler reads them.
            InitializeComponent();
            _AuthenticationService = DependencyService.Get<BraroVan.Services.IAuthenticationService>();
            _DataService = new DataService();
        }


        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Waits App.AnimationSpeed milliseconds, then grows stkContainer to full scale over
            // the same duration with a SinIn easing.
            await Task.Delay(App.AnimationSpeed);
            await stkContainer.ScaleTo(1, (uint)App.AnimationSpeed, Easing.SinIn);
        }

        async void OnButtonGoToSignUpPageClicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // Disabling the tapped button while the push is awaited keeps a second tap from
            // pushing the page twice.
            button.IsEnabled = false;
            // The sign-up view model is given this page's ReturnPageObj, so the sign-up flow
            // carries the same return target.
            await Navigation.PushAsync(new SignUpPage()
            {
                BindingContext = new ViewModels.Splash.SignUpViewModel(Navigation)
                {
                    Navigation = Navigation,
                    ReturnPageObj = ViewModel.ReturnPageObj
                }
            });

            button.IsEnabled = true;
            // Remove the sign-in pages from the navigation stack
            MessagingCenter.Send(new MessageCentreClass(), Convert.ToString(MessagingKeys.RemoveSignInPages));
        }

        async void OnButtonGoToForgotPassPageClicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            button.IsEnabled = false;
            await Navigation.PushAsync(new ForgotPassPage()
            {
                BindingContext = new ViewModels.Splash.ForgotPassViewModel(Navigation)
                {
                    Navigation = Navigation
                }
            });

            button.IsEnabled = true;
        }

        async void OnButtonSignInClicked(object sender, EventArgs e)
        {
            try
            {
                OnSignInClick();
            }
            catch (Exception ex)
            {
                await DisplayAlert("Login error", ex.Message.ToString(), "OK");
            }
        }

        async void OnSignInClick()
        {
            // Clearing both messages first means stale errors disappear on every attempt, even
            // when a check below returns early.
            ViewModel.ErrorMessage = "";
            ViewModel.ErrorFacebookLogin = "";

            // An empty or whitespace email or password ends the attempt silently, without setting
            // any message.
            if (String.IsNullOrWhiteSpace(txtEmail.Text) || String.IsNullOrWhiteSpace(txtPassword.Text))
            {
                return;
            }

            if (!ViewModel.IsValidEmail(txtEmail.Text))
                return;

            // Avoid double tap on SignI button
            if (ViewModel.IsBusy)
                return;

            // Set only after validation passes, so the early returns above never leave it set; the
            // finally below clears it for every path after this point.
            ViewModel.IsBusy = true;

            try
            {
                // Request an access token for the email address
                Models.Token _accesstoken = new Models.Token();
                _accesstoken.EmailAddress = txtEmail.Text;
                // The request carries only the email, and the reply is expected to hold UserId, Id
                // and AccessToken.
                _accesstoken = await _DataService.GenerateAccessTokenAsync(_accesstoken);

                if (_accesstoken != null)
                {
                    // A UserId of "0" in the reply is treated as an unknown account and reported
                    // as invalid credentials.
                    if (_accesstoken.UserId == "0")
                    {
                        ViewModel.ErrorMessage = "Invalid Email Address or Password";
                        return;
                    }

                    else if (_accesstoken.Id == null || _accesstoken.AccessToken == null)
                    {
                        ViewModel.ErrorMessage = "Not able to process your request. Please try again.";
                        return;
                    }
                }
                else
                {
                    ViewModel.ErrorMessage = "Not able to process your request. Please try again.";
                    return;
                }

                // The password is checked only here, through Authenticate, which reads txtPassword
                // itself.
                var success = await Authenticate(_accesstoken.AccessToken, _accesstoken.UserId, _accesstoken.Id);
                if (!success)
                {
                    // Clearing the password on failure makes the user type it again.
                    txtPassword.Text = "";
                    ViewModel.ErrorMessage = "Invalid Email Address or Password";
                    return;
                }


                if (success == true)
                {
                    // Handle navigation
                    _AuthenticationService.IsAuthenticated = true;

                    // App state is initialised before App.member is filled, and a new member is
                    // created if none exists afterwards.
                    await App.InitializeAppOnSignIn();

                    if (App.member == null)
                        App.member = new Models.Member();

                    App.member.Id = _accesstoken.UserId;
                    App.member.AccessToken = _accesstoken.AccessToken;
                    App.member.EmailAddress = txtEmail.Text;

                    // Save the record of login
                    var Login = await ViewModel.GetLoginOfSpecificUserFromLocalDB(_accesstoken.UserId);

                    // An existing login row for this user is reused, with its login time reset to
                    // UtcNow and LogoutOn cleared; otherwise a new row is inserted from the token.
                    if (Login != null)
                    {
                        Login.LoginOn = DateTime.UtcNow;
                        Login.LogoutOn = null;
                        await ViewModel.UpdateLoginInLocalDB(Login);
                    }
                    else
                    {
                        await ViewModel.InsertLoginInLocalDB(_accesstoken);
                    }

                    //Save the confidential field value

                    var AccessTokenFromDB = await ViewModel.GetAccessTokenOfSpecificUserFromLocalDB(_accesstoken.UserId);

                    // The stored access token follows the same insert-or-update pattern, keyed by
                    // the user id.
                    if (AccessTokenFromDB != null)
                    {
                        await ViewModel.UpdateAccessTokenInLocalDB(_accesstoken, AccessTokenFromDB);
                    }
                    else
                    {
                        await ViewModel.InsertAccessTokenInLocalDB(_accesstoken);
                    }

                }
                // Store the screen nbame and primary currency
                var UserInfo = new Models.Member();
                UserInfo = await _DataService.GetUserSignUpInfo(_accesstoken);

                if (UserInfo != null)
                {
                    App.member.FirstName = UserInfo.FirstName;
                    App.member.LastName = UserInfo.LastName;
                    App.member.ScreenName = UserInfo.ScreenName;
                    if (UserInfo.ScreenName != null)
                    {
                        // Example: ScreenName "U_123" with FirstName "Ann" and LastName "Lee"
                        // becomes "Ann Lee"; with a null LastName the concatenation gives "Ann "
                        // and Trim yields "Ann". A screen name not starting with "U_" is kept as
                        // it is.
                        if (UserInfo.ScreenName.StartsWith("U_") && UserInfo.FirstName != null && UserInfo.FirstName != "" && UserInfo.FirstName.Trim() != "")
                        {
                            App.member.ScreenName = (UserInfo.FirstName + " " + UserInfo.LastName).Trim();
                        }
                    }
                    else
                    {
                        // With no screen name at all, the full name is used even when both parts
                        // are empty, which gives "".
                        App.member.ScreenName = (UserInfo.FirstName + " " + UserInfo.LastName).Trim();
                    }
                    App.member.PrimaryCurrency = UserInfo.PrimaryCurrency;
                    App.member.UserType = UserInfo.UserType;

                    // The login row saved above is read back so that the chosen screen name is
                    // stored with it.
                    var Login1 = await ViewModel.GetLoginOfSpecificUserFromLocalDB(_accesstoken.UserId);
                    Login1.ScreenName = App.member.ScreenName;
                    await ViewModel.UpdateLoginInLocalDB(Login1);

                }

                // The balance is requested from the server, not from local data, before
                // navigation.
                var BillingInfo = await _DataService.GetCurrentBalance(App.member.Id, Models.FetchBillingInfo.FromServer);
                var clientBalance = BillingInfo.ClientBalanceINR;

                // Navigation to the home page is left to the view model and is reached only if
                // every step above finished without an exception.
                ViewModel.RedirectToHomePageAfterProcessing();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                await DisplayAlert("Login error", ex.Message.ToString(), "OK");
                // Any exception shows an alert with its message and leaves a general retry message
                // on the form.
                ViewModel.ErrorMessage = "Request processing not completed. Try again";
            }
            finally
            {
                // No matter outcome, IsBusy needs to be set back to false
                ViewModel.IsBusy = false;

            }
        }


        /// <summary>
        /// Returns true only when the authentication service reports AuthReturnStatus.Success; any
        /// other status gives false, and exceptions are rethrown to OnSignInClick, whose catch
        /// shows the alert.
        /// </summary>
        async Task<bool> Authenticate(string _accessToken, string userid, string accesstokenid)
        {
            bool success = false;
            try
            {
                Models.Token _accesstoken = new Models.Token();
                var authResponse = await _AuthenticationService.AuthenticateAsyncNew(userid, txtPassword.Text, _accessToken, accesstokenid);

                if (authResponse.ReturnStatus == Models.AuthReturnStatus.Success)
                {
                    success = true;
                }

            }
            catch (Exception ex)
            {
                throw;
            }
            return success;
        }

        async void LoginWithFacebook_Clicked(object sender, EventArgs e)
        {
            // Opens the Facebook profile page with a view model that shares this page's
            // Navigation.
            await Navigation.PushAsync(new FacebookProfilePage()
            {
                BindingContext = new ViewModels.FacebookProfileViewModel(Navigation)
                {
                    Navigation = Navigation
                }
            });
        }
    }
}
