// Stand-in for Android.Webkit.CookieManager: the web views' cookie store, by domain. SetCookie keeps the "name=value"
// of a cookie for the url's host; GetCookie answers the cookies for a url as "name=value; name=value".
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Webkit
{
    public class CookieManager : Java.Lang.Object
    {
        readonly Dictionary<string, Dictionary<string, string>> cookies = new Dictionary<string, Dictionary<string, string>>();

        CookieManager()
        {
        }

        public static CookieManager Instance { get; } = new CookieManager();

        public bool AcceptCookie { get; private set; } = true;

        public void SetAcceptCookie(bool accept) => AcceptCookie = accept;

        public void RemoveAllCookie()
        {
            lock (cookies)
                cookies.Clear();
        }

        public void SetCookie(string url, string value)
        {
            var host = HostOf(url);
            var pair = value?.Split(';')[0].Trim();
            if (host == null || string.IsNullOrEmpty(pair) || !pair.Contains("="))
                return;
            var name = pair.Substring(0, pair.IndexOf('='));
            lock (cookies)
            {
                if (!cookies.TryGetValue(host, out var forHost))
                    cookies[host] = forHost = new Dictionary<string, string>();
                forHost[name] = pair.Substring(name.Length + 1);
            }
        }

        /// <summary>The cookies for the url's host and its parent domains, or null when there are none.</summary>
        public string GetCookie(string url)
        {
            var host = HostOf(url);
            if (host == null)
                return null;
            lock (cookies)
            {
                var found = cookies.Where(c => host == c.Key || host.EndsWith("." + c.Key))
                    .SelectMany(c => c.Value.Select(v => v.Key + "=" + v.Value)).ToList();
                return found.Count == 0 ? null : string.Join("; ", found);
            }
        }

        /// <summary>The host of a url, or of a bare domain (".example.com" counts as "example.com").</summary>
        static string HostOf(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Host))
                return uri.Host.ToLowerInvariant();
            return url.Split('/')[0].TrimStart('.').ToLowerInvariant();
        }
    }
}
