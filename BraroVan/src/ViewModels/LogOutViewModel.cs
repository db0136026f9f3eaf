/*
 * Logs the current member out as soon as the view model is built. ExecuteLogOutNew stamps the
 * logout time on the member's local-database login record and swaps App.member and
 * AppObject.member for empty Member objects. It then runs App.InitializeAppOnLogout, clears
 * cookies through a dependency service and reports the logout to clsUserOnlineStatus. Its finally
 * block stops the SignalRCore connection, resetting that class's static state, and replaces the
 * app's main page with the IntroShow page, so the user leaves this screen even when an earlier
 * step throws.
 */
using System;
using System.Threading.Tasks;
using BraroVan.ViewModels.Base;
using BraroVan.Statics;

using System.Net.Http;
using BraroVan.Helpers;

using BraroVan.Helpers.Interface;

using BraroVan.classes;
using Xamarin.Forms.Internals;
using BraroVan.Models;
using BraroVan.BLL;
using BraroVan.Pages;
using Xamarin.Forms;
using BraroVan.ViewModels;
using Xamarin.Forms.Xaml;
using BraroVan.Services;

namespace BraroVan.ViewModels
{
    public class LogOutViewModel: BaseViewModel
    {
        bool isBusyOnLoad;
        public string Name => "Logging out";
        bool isPresentingLoginUI;
        string errorMessage;
        private readonly DataService _DataService;
        decimal clientBalanceINR;
        BillingAccountInfo billingAccountInfo;
        MainViewIconVisibility mainViewIconVisibility;
        EventAggregator eventAggregator;
        public bool IsBusyOnLoad
        {
            get { return isBusyOnLoad; }
            set { this.isBusyOnLoad = value; OnPropertyChanged("IsBusyOnLoad"); }
        }
        public bool IsPresentingLoginUI
        {
            get { return isPresentingLoginUI; }
            set { this.isPresentingLoginUI = value; OnPropertyChanged("IsPresentingLoginUI"); }
        }
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { this.errorMessage = value; OnPropertyChanged("ErrorMessage"); }
        }

        public MainViewIconVisibility MainViewIconVisibility
        {
            get { return mainViewIconVisibility; }
            set { this.mainViewIconVisibility = value; OnPropertyChanged("MainViewIconVisibility"); }
        }

        public LogOutViewModel(INavigation navigation = null) : base(navigation)
        {
            Title = "Logging you out";
            _DataService = new DataService();

            // Started without awaiting: the constructor carries on once the method reaches its
            // first incomplete await, and exceptions inside are caught by the method's own try, so
            // nothing surfaces here.
            _ = ExecuteLogOutNew();
        }

        async Task ExecuteLogOutNew()
        {
            try
            {
                // The id is captured before App.member is replaced below, so the online-status
                // call still receives the departing user's id; a non-numeric id throws here and
                // skips straight to the finally block.
                long _LoggedOutUserId = System.Convert.ToInt64(App.member.Id);
                IsBusy = true;

                BraroVan.Services.Login s = await GetLoginOfSpecificUser(App.member.Id);
                // A user with no stored login record is skipped rather than failing the logout.
                if (s != null)
                {
                    s.LogoutOn = DateTime.UtcNow;
                    await UpdateLogoutInLocalDB(s);
                }

                // Both global member references get fresh empty objects, so code reading either
                // one afterwards sees no signed-in user.
                App.member = new Models.Member();
                Statics.AppObject.member = new Models.Member();

                await App.InitializeAppOnLogout();

                DependencyService.Get<IClearCookies>().ClearAllCookies();

                clsUserOnlineStatus clsuos = new clsUserOnlineStatus();
                clsuos.ManageUserMsngrMappingAndSyncOnlineStatus
                    (_LoggedOutUserId, OnlineByMsngr.CloseMsngr, OnlineStatusByEvent.UserLoggedOut);

            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs in finally so the connection is stopped and the main page replaced whatever
                // happened in the steps above.
                await StopSignalR();

                RedirectToPageViewModel("IntroShow");
                IsBusy = false;
            }
        }


        /// <summary>
        /// Stops the SignalRCore connection on a thread-pool task, but only when a cookie container
        /// exists, and discards any failure of the stop. The finally block clears
        /// IsOnlineStatusUserUpdated and the cookie container in every case, so the next sign-in
        /// starts from a reset connection state.
        /// </summary>
        async Task StopSignalR()
        {
            try
            {
                bool ret = false;
                await Task.Run(async () =>
                {
                    try
                    {
                        if (SignalRCore.cookieContainer != null)
                        {

                            ret = await SignalRCore.Current.Stop();
                        }
                    }
                    catch (Exception e)
                    {

                    }
                });

            }
            catch (Exception)
            {
            }
            finally
            {
                SignalRCore.IsOnlineStatusUserUpdated = false;
                SignalRCore.cookieContainer = null;
            }
        }
    
    
        /// <summary>
        /// A form of the logout sequence that stops the connection before resetting the members and
        /// redirects inside the try. If no login record exists, setting LogoutOn throws and the
        /// catch skips every later step, including the redirect.
        /// </summary>
        async Task OnViewModelLoadFirstStep()
        {
            bool IsExceptionCaught = false;
            try
            {

                IsBusy = true;

                BraroVan.Services.Login s = await GetLoginOfSpecificUser(App.member.Id);
                s.LogoutOn = DateTime.UtcNow;
                await UpdateLogoutInLocalDB(s);

                await OnViewModelLoadSecondStep();

                App.member = new Models.Member();
                Statics.AppObject.member = new Models.Member();

                await App.InitializeAppOnLogout();

                SignalRCore.IsOnlineStatusUserUpdated = false;
                SignalRCore.cookieContainer = null;

                RedirectToPageViewModel("IntroShow");


            }
            catch (Exception ex)
            {
                IsExceptionCaught = true;
                string strM = ex.Message.ToString();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Stops the SignalRCore connection when a cookie container exists and discards any
        /// exception; unlike StopSignalR it leaves the static fields for the caller to reset.
        /// </summary>
        async Task OnViewModelLoadSecondStep()
        {
            try
            {
                if (SignalRCore.cookieContainer != null)
                {
                    await SignalRCore.Current.Stop();
                }
            }
            catch (Exception ex)
            {
                string strm = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Same sequence as OnViewModelLoadFirstStep with the stop inlined on a thread-pool task;
        /// being async void, callers cannot await it or observe its completion.
        /// </summary>
        async void ExecuteLogout()
        {
            try
            {
                IsBusy = true;

                BraroVan.Services.Login s = await GetLoginOfSpecificUser(App.member.Id);
                s.LogoutOn = DateTime.UtcNow;
                await UpdateLogoutInLocalDB(s);

                bool ret = false;
                try
                {
                    await Task.Run(async () =>
                    {
                        try
                        {
                            if (SignalRCore.cookieContainer != null)
                            {

                                ret = await SignalRCore.Current.Stop();
                            }
                        }
                        catch (Exception e)
                        {

                        }
                    });

                }
                catch (Exception)
                {

                }


                App.member = new Models.Member();
                Statics.AppObject.member = new Models.Member();

                await App.InitializeAppOnLogout();

                SignalRCore.IsOnlineStatusUserUpdated = false;
                SignalRCore.cookieContainer = null;

                RedirectToPageViewModel("IntroShow");

            }
            catch (Exception ex)
            {

            }
            finally
            {
                
                IsBusy = false;
            }
        }

        // This checks for login record of local database
        async Task<Services.Login> GetLoginOfSpecificUser(string uid)
        {
            // The string id is converted to long for the database lookup; a null id converts to 0
            // and a non-numeric one throws FormatException.
            return await App.MyLocalDatabase.GetLoginOfSpecificUser(System.Convert.ToInt64(uid));
        }

        public async Task<bool> UpdateLogoutInLocalDB(Services.Login login)
        {
            // Hands the login, with LogoutOn already set by the caller, to the local database and
            // returns its result.
            return await App.MyLocalDatabase.UpdateLogout(login);
        }

        /// <summary>
        /// Replaces App.CurrentApp.MainPage with a new navigation page whose root is chosen by the
        /// exact, case-sensitive parameter text; any other text changes nothing. Being async void
        /// with no awaits, it runs to completion before returning, and its exceptions are caught
        /// here.
        /// </summary>
        async void RedirectToPageViewModel(object parameter)
        {
            string strPageVM = parameter.ToString();

            try
            {
                // Pass the cref message properties to the new instance of SignInPage ViewModel
                if (strPageVM == "SignIn")
                {
                    // Only the SignIn branch forwards ReturnPageObj to the new view model.
                    App.CurrentApp.MainPage = new CRMNavigationPage(new Pages.Splash.SignInPage()
                    {
                        BindingContext = new BraroVan.ViewModels.Splash.SignInViewModel(true, Navigation)
                        {
                            Navigation = Navigation,
                            ReturnPageObj = ReturnPageObj
                        }
                    });
                }
                else if (strPageVM == "Intro")
                {
                    App.CurrentApp.MainPage = new CRMNavigationPage(new IntroPage()
                    {
                        BindingContext = new BraroVan.ViewModels.Splash.IntroViewModel(true, Navigation)
                        {
                            Navigation = Navigation,
                        }
                    });
                }
                else if (strPageVM == "IntroShow")
                {
                    App.CurrentApp.MainPage = new CRMNavigationPage(new IntroShowPage()
                    {
                        BindingContext = new BraroVan.ViewModels.Splash.IntroShowViewModel(true, Navigation)
                        {
                            Navigation = Navigation,
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                string strM = ex.Message.ToString();
            }
        }

    }
}
