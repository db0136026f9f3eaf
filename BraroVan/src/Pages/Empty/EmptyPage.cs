/*
 * Shows a bare loading spinner with no navigation bar. When it appears, it sends the app back to
 * the root page. The one exception is its first appearance after being created with the root flag
 * set, which only clears the flag.
 */
using System;

using Xamarin.Forms;

namespace BraroVan.Pages.Empty
{
    public class EmptyPage : ContentPage
    {
        /// <summary>
        /// Set from the constructor; it lets exactly one appearance pass without a redirect.
        /// </summary>
        private bool ComingFromRoot = false;

        public EmptyPage(bool _ComingFromRoot = false)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.Content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    new ActivityIndicator{ IsRunning = true, IsVisible = true,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    }
                }
            };
            ComingFromRoot = _ComingFromRoot;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (ComingFromRoot)
            {
                // Clearing the flag means any later reappearance of this page redirects, as in the
                // branch below.
                ComingFromRoot = false;
            }
            else
            {
                // Drops the root page's OpenMasterPage subscription before navigating. The cast
                // requires MainPage to be a RootPage.
                MessagingCenter.Unsubscribe<MessageCentreClass>((RootPage)App.CurrentApp.MainPage, Convert.ToString(MessagingKeys.OpenMasterPage));
                App.GoToRootSolo(null);
            }
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();

        }

    }
}
