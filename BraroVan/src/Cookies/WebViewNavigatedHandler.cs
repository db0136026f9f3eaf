/*
 * Delegate types for web view navigating and navigated events, carrying CookieNavigationEventArgs
 * and CookieNavigatedEventArgs respectively.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Cookies
{
    public delegate void WebViewNavigatingHandler(object sender, CookieNavigationEventArgs args);
    public delegate void WebViewNavigatedHandler(object sender, CookieNavigatedEventArgs args);
}
