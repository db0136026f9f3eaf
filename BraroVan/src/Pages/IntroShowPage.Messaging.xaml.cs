/*
 * Holds navigation-stack cleanup helpers and a routine that drops this page's RemoveSignInPages
 * subscription. The cleanup helpers scan the pages between the root and the top and remove those
 * of one page type. All failures are caught and ignored.
 */
using Plugin.DeviceInfo;
using BraroVan.Pages.Splash;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    // [XamlCompilation(XamlCompilationOptions.Compile)] (stands on the other piece of this class)
    public partial class IntroShowPage : IntroShowPageXaml
    {
        private async void MessagingCenter_Subscribers()
        {
            try
            {
                try
                {
                    // The inner catch handles the unsubscribe failing, so the outer try has
                    // nothing left to guard.
                    MessagingCenter.Unsubscribe<MessageCentreClass>(this, Convert.ToString(MessagingKeys.RemoveSignInPages));
                }
                catch (Exception ex) { ex.Message.ToString();}
      
            }
            catch (Exception) { }
        }

        async Task RemoveSignInPages()
        {
            try
            {
                int count = this.Navigation.NavigationStack.Count;
                // With two or fewer pages there is nothing between the root and the top page, so
                // no scan runs.
                if (count > 2)
                {
                    // The scan runs downward from just below the top to index 1. For a count of 5
                    // it checks indexes 3, 2 and 1, and leaves the root at 0 and the current top
                    // page in place.
                    for (int index = count - 2; index >= 1; index--)
                    {
                        try
                        {

                            // Only exact SignInPage instances or subclasses match this cast. Any
                            // other page makes the cast null and the page is left alone.
                            var pagee = this.Navigation.NavigationStack[index] as Pages.Splash.SignInPage;
                            if (pagee != null)
                            {
                                try
                                {
                                    this.Navigation.RemovePage(pagee);
                                }
                                catch (Exception) { }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            catch (Exception ex) { }
        }

        async Task RemoveVerifyEmailPages()
        {
            try
            {
                int count = this.Navigation.NavigationStack.Count;
                if (count > 2)
                {

                    for (int index = count - 2; index >= 1; index--)
                    {
                        try
                        {
                            var pagee = this.Navigation.NavigationStack[index] as VerifyEmailPage;
                            if (pagee != null)
                            {
                                try
                                {
                                    this.Navigation.RemovePage(pagee);
                                }
                                catch (Exception) { }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            catch (Exception) { }
        }
    }
}
