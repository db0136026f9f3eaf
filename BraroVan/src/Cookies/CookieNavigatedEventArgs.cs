using System.Net;

namespace Cookies
{
    /// <summary>
    /// A CookieWebView finished loading Url; Cookies are those the page holds afterwards.
    /// </summary>
    public class CookieNavigatedEventArgs : CookieNavigationEventArgs
    {
        public CookieCollection Cookies { get; set; }
    }
}
