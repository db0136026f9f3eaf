/*
 * Registers the renderer for CookieWebView. On first attach it clears the Android cookie store and
 * copies the app's stored cookies for the site into it. It then installs CookieWebViewClient so
 * page events flow back to the element.
 */
using Android.Content;
using System;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Cookies.CookieWebView), typeof(Cookies.Android.CookieWebViewRenderer))]

namespace Cookies.Android
{
    public class CookieWebViewRenderer : WebViewRenderer
    {
        public CookieWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            // Only the first attach, with no previous element, seeds cookies and sets the client;
            // later element swaps leave both unchanged.
            if (e.OldElement == null)
            {
                // Enable cookies for session on website
                var cookieManager = global::Android.Webkit.CookieManager.Instance;
                cookieManager.SetAcceptCookie(true);
                // Clearing first means only the cookies copied below exist when the page loads.
                cookieManager.RemoveAllCookie();
                System.Uri webUrl = new System.Uri("http://www.store.example");
                
                CookieCollection cookies = BraroVan.Statics.AppObject.CookieContainer.GetCookies(webUrl);
                for (int i = 0; i < cookies.Count; i++)
                {
                    string name = cookies[i].Value;
                    string domain = cookies[i].Domain;
                    string cookieName = cookies[i].Name;
                    System.DateTime expire = cookies[i].Expires;
                    // An unset expiry (DateTime.MinValue) adds no attribute, giving a session
                    // cookie; otherwise the time is converted to UTC and written in RFC 1123 "R"
                    // format with invariant culture.
                    string expiry = expire == System.DateTime.MinValue ? "" : "; expires=" + expire.ToUniversalTime().ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                    cookieManager.SetCookie(domain, cookieName + "=" + name + expiry + "; domain=www.store.example; path=/");
                }
                Control.SetWebViewClient((global::Android.Webkit.WebViewClient)new CookieWebViewClient(CookieWebView));
            }
        }

        public CookieWebView CookieWebView
        {
            // Null when the attached element is not a CookieWebView.
            get { return Element as CookieWebView; }
        }
    }
}
