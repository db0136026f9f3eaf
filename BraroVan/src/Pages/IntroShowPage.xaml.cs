/*
 * Sets up the intro page's behaviour: it hides the navigation bar, and it registers for a message
 * that trims the navigation stack. Its click handlers push the sign-up or sign-in pages, each
 * given a fresh view model carrying this page's navigation and ReturnPageObj. The
 * RemoveXPagesBelowTop methods delete pages directly under the top page until a marker page type
 * is reached.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.ViewModels;
using BraroVan.ViewModels.Splash;
using BraroVan.ViewModels.SignInN;
using BraroVan.Pages.SignInN;

using Point = Xamarin.Forms.Point;
using MzNotificationsModels;
using Xamarin.Essentials;
using Color = Xamarin.Forms.Color;
using BraroVan.Pages.Splash;
using System.Collections.Generic;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IntroShowPage : IntroShowPageXaml
    {
        #region Properties

        List<Xamarin.Forms.Image> imageList;
        int Count;
        short Counter = 0;
        int SlidePosition=1;
        StackLayout indicatorsContainer;
        #endregion

        public IntroShowPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Any existing subscription of this page for the key is cleared before the new one is
            // added, so the message does not reach it twice.
            UnsubscribeMessagingCentre();
            SubscribeForMessagingCentre();
            CreateIndicatorButtons();
        }

        #region methods

        protected async void SubscribeForMessagingCentre()
        {
            MessagingCenter.Subscribe<MessageCentreClass>(this, Convert.ToString(MessagingKeys.RemoveSignInPages), (sender) =>
            {
                // The returned task is not awaited, but the method completes its work
                // synchronously and catches its own exceptions.
                RemoveSignInPagesBelowTop();
            });
        }

        protected async void UnsubscribeMessagingCentre()
        {
            try
            {
                MessagingCenter.Unsubscribe<MessageCentreClass>(this, Convert.ToString(MessagingKeys.RemoveSignInPages));
            }
            catch (Exception ex) { Debug.WriteLine(ex.ToReadableString()); }
        }

       

        void CreateIndicatorButtons()
        {
        }
        #endregion
        #region Events

        async void OnButtonGoToSignUpNPageClicked(object sender, EventArgs e)
        {
            try
            {
                var button = (Button)sender;
                // The button stays disabled while the push is awaited, which blocks repeat taps
                // from stacking duplicate pages. It is re-enabled after the push or in the catch.
                button.IsEnabled = false;
                await Navigation.PushAsync(new SignUpNPage()
                {
                    BindingContext = new SignUpNViewModel(Navigation)
                    {
                        Navigation = Navigation,
                        ReturnPageObj = ViewModel.ReturnPageObj
                    }
                });
                button.IsEnabled = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToReadableString());
                if (sender is Button button) button.IsEnabled = true;
            }
        }

        async void OnButtonGoToSignUpPageClicked(object sender, EventArgs e)
        {
            try
            {
                var button = (Button)sender;
                button.IsEnabled = false;
                await Navigation.PushAsync(new SignUpPage()
                { 
                    BindingContext = new SignUpViewModel(Navigation)
                    {
                        Navigation = Navigation,
                        ReturnPageObj = ViewModel.ReturnPageObj
                    }
                });
                button.IsEnabled = true;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToReadableString());
                if (sender is Button button) button.IsEnabled = true;
            }
        }

        async void OnButtonGoToSignInPageClicked(object sender, EventArgs e)
        {
            // Here the cast sits outside the try, so a sender that is not a Button throws before
            // the handler does anything. Once inside the try, the finally re-enables the button on
            // every path.
            var button = (Button)sender;
            try
            {
                button.IsEnabled = false;
                await Navigation.PushAsync(new SignInPage()
                {
                    BindingContext = new SignInViewModel(false, Navigation)
                    {
                        Navigation = Navigation,
                        ReturnPageObj = ViewModel.ReturnPageObj
                    }
                });
                button.IsEnabled = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                button.IsEnabled = true;
            }
        }

        async void OnButtonGoToSignInNPageClicked(object sender, EventArgs e)
        {
            // Same pattern as the SignIn handler, but it pushes SignInNPage with a
            // SignInNViewModel built from this.Navigation.
            var button = (Button)sender;
            try
            {
                button.IsEnabled = false;
                var nextPage = new SignInNPage()
                {
                    BindingContext = new SignInNViewModel(false, this.Navigation)
                    {
                        Navigation = Navigation,
                        ReturnPageObj = ViewModel.ReturnPageObj
                    }
                };
                await Navigation.PushAsync(nextPage);
                button.IsEnabled = true;
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            finally
            {
                button.IsEnabled = true;
            }
        }

        #endregion

        #region Methods

        public async Task RemoveSignInPagesBelowTop()
        {
            try
            {
                // The loop keeps removing the page just under the top until that slot holds an
                // IntroShowPage. Take a stack of [Splash, IntroShowPage, SignIn, VerifyEmail, Top]
                // with a count of 5. It removes VerifyEmail at index 3, then SignIn, and stops. If
                // no IntroShowPage is found, the index eventually goes below zero, and the
                // exception thrown is logged by the catch.
                while (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2].GetType() != typeof(IntroShowPage))
                {
                    Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToReadableString());
            }
        }

        public async Task RemoveVerifyEmailPagesBelowTop()
        {
            try
            {
                // The removal stops once the page under the top is a VerifyEmailPage. The break
                // also stops it at an IntroShowPage, so the trim never goes past the intro page.
                while (Navigation.NavigationStack[Navigation.NavigationStack.Count - 2].GetType() != typeof(VerifyEmailPage))
                {
                    if(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2].GetType() != typeof(IntroShowPage))
                        Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
                    else
                        break;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToReadableString());
            }
        }
        #endregion
    }
}
