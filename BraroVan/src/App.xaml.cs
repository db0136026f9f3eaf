/*
 * Opens request and note pages over the current screen, tracks whether the app is in the
 * background, strips the detail navigation stack, resets user lists on logout, and schedules web
 * API token refreshes. Token timing reads App.obWpiTokenResp. SetWebApiTimer or RefreshWebApiTimer
 * starts a one-shot timer that calls RefreshWebApiToken shortly before ExpiresIn elapses.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using BraroVan.Services;
using BraroVan.Views;
using BraroVan.Models;
using BraroVan.Pages.Chat;
using BraroVan.ViewModels.Chat;
using Plugin.DeviceInfo;
using System.Collections.Generic;
using System.Net.Http;
using BraroVan.Statics;

namespace BraroVan
{
    public partial class App : Application
    {
        /// <summary>
        /// Any failure, including MainPage not being a RootPage, is caught and written to debug
        /// output. The page and its view model are built on the calling thread. Only the modal push
        /// is sent to the main thread, and errors there are logged separately.
        /// </summary>
        public async void OpenPopUpNewRequestPage(ChatRequest chatrequest)
        {
            try
            {

                RootPage MasterPage = (RootPage)Xamarin.Forms.Application.Current.MainPage;
                var oNavigation = MasterPage.Detail.Navigation;

              
                NewRequestPage pageChatRequest = new NewRequestPage { BindingContext = new NewRequestViewModel(chatrequest) { Navigation = oNavigation } };

                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        await oNavigation.PushModalAsync(pageChatRequest, true);
                    }
                    catch (Exception PushEx)
                    {
                        System.Diagnostics.Debug.WriteLine(PushEx.ToString());
                    }
                });
            }
            catch (Exception Ex)
            {
                System.Diagnostics.Debug.WriteLine(Ex.ToString());
            }
        }

        /// <summary>
        /// Pushes a new TestPage modally, on the main thread, over whatever MainPage is current.
        /// </summary>
        public void DisplayNote(string getStringExtra)
        {
            Device.BeginInvokeOnMainThread(async () => {
                TestPage getVerifyEmailPage = new TestPage();
                await Current.MainPage.Navigation.PushModalAsync(getVerifyEmailPage);
			});
        }

         public static void AppWentToBg(bool blnIsAppWenttoBg )
         {
            m_IsAppWentToBg = blnIsAppWenttoBg;
         }
         public bool IsAppWentToBg( )
         {
            return m_IsAppWentToBg;
         }

        public bool GetIsAppWentToBgFully()
        {
            return IsAppWentToBgFully;
        }
        

        /// <summary>
        /// Always returns true after storing the value.
        /// </summary>
        public static  bool SetIsAppWentToBgFully(bool inval)
        {
            IsAppWentToBgFully = inval;
            return true;
        }
        /// <summary>
        /// Throws InvalidCastException when MainPage is not a MasterDetailPage; nothing in this
        /// method catches it.
        /// </summary>
        public Xamarin.Forms.INavigation GetNavigation()
        {
            var navigation = ((MasterDetailPage)Current.MainPage).Detail.Navigation;
            return navigation;
        }
        /// <summary>
        /// Walks down from the page just under the top to index 0, so only the top page remains.
        /// With four pages, indexes 2, 1 and 0 are removed. Without a MasterDetailPage, nothing
        /// happens.
        /// </summary>
        public async static void RemovePagesBelowTop()
            {
                        if (Xamarin.Forms.Application.Current?.MainPage is MasterDetailPage mainPage)
                        {

                            var detailPages = mainPage?.Detail.Navigation;
                            var count = detailPages?.NavigationStack.Count;
                        if (detailPages?.NavigationStack != null)
                            for (int i = count.GetValueOrDefault() - 2; i >= 0; i--)
                            {
                                var page = detailPages.NavigationStack[i];
                                detailPages.RemovePage(page);
                            }
                        }
                
            }
      
      
            /// <summary>
            /// Resets less than InitializeAppOnSignIn does: member and the two OTP-sent lists are
            /// left unchanged.
            /// </summary>
            public static async Task<bool> InitializeAppOnLogout()
            {
                IsOnlineStatusUserUpdated = false;

                if (VerifiedEmailsList != null)
                {
                VerifiedEmailsList.Clear();
            }

            if (VerifiedPhonesList != null)
                {
                    VerifiedPhonesList.Clear();
            }

            return true;
        }

        /// <summary>
        /// we dont use this method anymore
        /// </summary>
        [Obsolete("Deprecated")]
        public static async void AddVerifiedEmailInListOld(string email)
        {
        }
        public static async void AddVerifiedEmailInListNew(VerifiedEmail ve)
        {
            VerifiedEmailsList.Add(ve);

        }

        /// <summary>
        /// Does nothing until a token with ExpiresIn is stored. With ExpiresIn 3600, the buffer is
        /// 180, and the timer fires once after 3420 seconds because the callback returns false.
        /// </summary>
        public static void SetWebApiTimer()
        {
            if (obWpiTokenResp == null)
            {
                return;
            }
            if (obWpiTokenResp.ExpiresIn == null)
            {
                return;
            }
            /*When we intialy set the timer we would like to refresh 5 percent earlier this is in case of 
             * some unexpected issues we can handle this case by refreshing the web api-token 5 percent before expiry.
             */ 
             int refreshbuffer = (int)(Convert.ToDouble(obWpiTokenResp.ExpiresIn)*5/100);


             Device.StartTimer(TimeSpan.FromSeconds(
                Convert.ToInt32(obWpiTokenResp.ExpiresIn) - refreshbuffer),
                () =>
                 {
                      RefreshWebApiToken();

                     return false; // True = Repeat again, False = Stop the timer
                 });
         
        }

        /// <summary>
        /// Uses the same timing as SetWebApiTimer. Each call starts another one-shot timer, so two
        /// calls schedule two refreshes.
        /// </summary>
        public static void RefreshWebApiTimer()
        {
            if (obWpiTokenResp == null)
            {
                return;
            }
            if (obWpiTokenResp.ExpiresIn == null)
            {
                return;
            }
            /*When we refreh the timer we would like to refresh 5 percent earlier this is in case of 
             * some unexpected issues we can handle this case by refreshing the web api-token 5 percent before expiry.
             */
            int refreshbuffer = (int)(Convert.ToDouble(obWpiTokenResp.ExpiresIn) * 5 / 100);

            Device.StartTimer(TimeSpan.FromSeconds(
               Convert.ToInt32(obWpiTokenResp.ExpiresIn) - refreshbuffer),
               () =>
               {
                    RefreshWebApiToken();

                   return false; // True = Repeat again, False = Stop the timer
               });

        }

        /// <summary>
        /// The state argument is not read; this does the same work as the parameterless overload.
        /// </summary>
        public static async void RefreshWebApiToken(System.Object state)
        {
            WebApiToken cwat = new WebApiToken();
            var resp = cwat.RefreshWebApiToken();
        }
        /// <summary>
        /// Starts the refresh through WebApiToken and does not await its result.
        /// </summary>
        public static async void RefreshWebApiToken()
        {
            WebApiToken cwat = new WebApiToken();
            var resp = cwat.RefreshWebApiToken();
          
        }

        /// <summary>
        /// Calls WebApiToken.GenerateWebApiTokenFromScratch without awaiting its result.
        /// </summary>
        public static async void GenerateAccessTokenFromScratch()
        {
            WebApiToken cwat = new WebApiToken();
            var resp = cwat.GenerateWebApiTokenFromScratch();
          
        }
    }
}
