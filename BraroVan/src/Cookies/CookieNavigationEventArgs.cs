using System;

namespace Cookies
{
    /// <summary>
    /// A CookieWebView starts loading Url.
    /// </summary>
    public class CookieNavigationEventArgs : EventArgs
    {
        public string Url { get; set; }
    }
}
