/*
 * Bridges Android WebView page events to the shared CookieWebView. Page starts are reported as
 * navigating. When a page finishes, the platform cookie store is read for that URL, parsed into a
 * CookieCollection and reported as navigated.
 */
using Android.Graphics;
using Android.Webkit;
using System.Net;

namespace Cookies.Android
{
    class CookieWebViewClient : WebViewClient
    {
        readonly CookieWebView _cookieWebView;

        internal CookieWebViewClient(CookieWebView cookieWebView)
        {
            _cookieWebView = cookieWebView;
        }

        public override void OnPageStarted(global::Android.Webkit.WebView view, string url, Bitmap favicon)
        {
            base.OnPageStarted(view, url, favicon);
            _cookieWebView.OnNavigating(new CookieNavigationEventArgs() { Url = url });
        }

        public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
        {
            var rawCookies = global::Android.Webkit.CookieManager.Instance.GetCookie(url);
            var cookies = new CookieCollection();
            // GetCookie returns one "a=1; b=2" string, or null when no cookie applies; null
            // becomes an empty array, so an empty collection is still reported.
            var rawCookiesPerDomain = rawCookies?.Split(';') ?? new string[0];
            foreach (string rawCookie in rawCookiesPerDomain)
            {
                var parts = rawCookie.Trim().Split('=');
                if (parts.Length < 2)
                {
                    continue;
                }
                // A name containing ':' keeps only the text before its first colon, so "a:b=1"
                // yields name "a" and value "1".
                if(parts[0].Contains(":"))
                {
                    parts[0] = parts[0].Substring(0, parts[0].IndexOf(":"));
                }
                // Entries without '=' are skipped above.
                cookies.Add(new Cookie { Name = parts[0], Value = parts[1] });
            }
            _cookieWebView.OnNavigated(new CookieNavigatedEventArgs() { Cookies = cookies, Url = url });
        }
    }
}
