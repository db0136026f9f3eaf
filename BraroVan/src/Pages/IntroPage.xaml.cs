/*
 * Shows an intro screen whose buttons push a sign-up or sign-in page, each with a view model
 * sharing this page's navigation and ReturnPageObj. The page also listens on MessagingCenter for
 * the RemoveSignInPages key and, when that message arrives, removes any sign-in pages between the
 * root and the top of the stack. The constructor unsubscribes before subscribing, so this instance
 * holds one handler for the key.
 */
using BraroVan.Pages.Splash;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.ViewModels;
using BraroVan.ViewModels.Splash;
using XLabs.Forms.Controls;
using BraroVan.Helpers;

namespace BraroVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class IntroPage : IntroPageXaml
    {
        #region Constructor

        public IntroPage()
        {
            InitializeComponent();
            // Hides the bar when this page is shown inside a NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);

            UnsubscribeMessagingCentre();
            SubscribeForMessagingCentre();

        }
        #endregion

        #region MessagingCenter Subscription
        protected async void SubscribeForMessagingCentre()
        {
            // The key is the enum value's string form, so senders must publish with the same
            // conversion and a MessageCentreClass sender type.
            MessagingCenter.Subscribe<MessageCentreClass>(this, Convert.ToString(MessagingKeys.RemoveSignInPages), (sender) =>
            {
                RemoveSignInPagesBelowTop();
            });
        }
        protected async void UnsubscribeMessagingCentre()
        {
            try
            {
                MessagingCenter.Unsubscribe<MessageCentreClass>(this, Convert.ToString(MessagingKeys.RemoveSignInPages));
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

        }
        #endregion


        #region EventHandler
        async void OnButtonGoToSignUpPageClicked(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            // Disabling blocks a second tap from pushing a duplicate page while the push runs;
            // finally re-enables it even if the push throws.
            button.IsEnabled = false;
            try
            {
                // ReturnPageObj is passed on from this page's ViewModel so the sign-up flow keeps
                // the same return target.
                await this.Navigation.PushAsync(new SignUpPage() { BindingContext = new SignUpViewModel(this.Navigation) { Navigation = this.Navigation, ReturnPageObj = ViewModel.ReturnPageObj } });
            }
            finally
            {
                button.IsEnabled = true;
            }
        }
        async void OnButtonGoToSignInPageClicked(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            button.IsEnabled = false;
            try
            {
                await this.Navigation.PushAsync(new SignInPage() { BindingContext = new SignInViewModel(false, this.Navigation) { Navigation = this.Navigation, ReturnPageObj = ViewModel.ReturnPageObj } });
            }
            finally
            {
                button.IsEnabled = true;
            }
        }
        #endregion

        #region RemoveSignInPagesBelowTop
        //Task to remove login pages
        public async Task RemoveSignInPagesBelowTop()
        {
            try
            {
                // With 5 pages, indices 0 to 4, the loop checks 3, 2 and 1, skipping the root at 0
                // and the top at 4.
                var pagesCount = this.Navigation.NavigationStack.Count;
                if (pagesCount > 2)
                {

                    // Walking downward means a removal only shifts pages already checked.
                    for (var i = pagesCount - 2; i >= 1; i--)
                    {
                        var page = this.Navigation.NavigationStack[i] as SignInPage;
                        if (page != null)
                        {
                            try
                            {
                                // The inner catch lets later pages still be removed if one removal
                                // throws.
                                this.Navigation.RemovePage(page);
                            }
                            catch (Exception) { }
                        }
                    }


                }
            }
            catch (Exception)
            {

            }
        }
        #endregion

    }
}
