/*
 * Each time the page appears, it starts the Facebook login through the platform's IFacebookService
 * and copies the login's progress and outcome into the view model's busy, presenting and error
 * fields.
 */
using System;
using BraroVan.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Splash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FacebookProfilePage : FacebookProfilePageXaml
    {
        public FacebookProfilePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts the platform's Facebook login once; without one the page only says so.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing can fire again while the login UI is open, and the IsPresentingLoginUI
            // flag set below stops a second login from starting.
            if (ViewModel == null || ViewModel.IsPresentingLoginUI)
                return;

            IFacebookService facebookService = DependencyService.Get<IFacebookService>();
            if (facebookService == null)
            {
                ViewModel.ErrorMessage = "Facebook sign-in is not available on this device.";
                return;
            }

            ViewModel.ErrorMessage = "";
            ViewModel.IsPresentingLoginUI = true;
            ViewModel.IsBusyOnLoad = true;
            // The callback clears both flags before it looks at the outcome. A user returned with
            // no exception leaves ErrorMessage empty, as it was cleared above.
            facebookService.Login((facebookUser, exception) =>
            {
                ViewModel.IsBusyOnLoad = false;
                ViewModel.IsPresentingLoginUI = false;
                if (exception != null)
                {
                    ViewModel.ErrorMessage = exception.Message;
                }
                else if (facebookUser == null)
                {
                    ViewModel.ErrorMessage = "Facebook sign-in was cancelled.";
                }
            });
        }
    }
}
