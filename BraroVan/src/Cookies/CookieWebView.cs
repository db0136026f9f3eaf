using System;
using System.Net;
using Xamarin.Forms;

namespace Cookies
{
    /// <summary>
    /// WebView that reports each page with its cookies (WebViewPage). On Android the head's
    /// CookieWebViewRenderer loads the app's session cookies into the browser and its client calls
    /// OnNavigating/OnNavigated; where the platform raises the WebView's own events instead, they
    /// are passed on here with the cookies the view's Cookies container holds for the address.
    /// </summary>
    public class CookieWebView : WebView
    {
        public new event WebViewNavigatingHandler Navigating;

        public new event WebViewNavigatedHandler Navigated;

        public CookieWebView()
        {
            base.Navigating += (sender, e) => OnNavigating(new CookieNavigationEventArgs { Url = e.Url });
            base.Navigated += (sender, e) => OnNavigated(new CookieNavigatedEventArgs { Url = e.Url, Cookies = CookiesFor(e.Url) });
        }

        public virtual void OnNavigating(CookieNavigationEventArgs args)
        {
            Navigating?.Invoke(this, args);
        }

        public virtual void OnNavigated(CookieNavigatedEventArgs args)
        {
            Navigated?.Invoke(this, args);
        }

        CookieCollection CookiesFor(string url)
        {
            if (Cookies != null && Uri.TryCreate(url, UriKind.Absolute, out var address))
            {
                return Cookies.GetCookies(address);
            }
            return new CookieCollection();
        }
    }
}
