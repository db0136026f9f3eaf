// Stand-in for Xamarin.Essentials.Browser (the served package's netstandard build throws).
// HomeNViewModel opens the store page of the app with it.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        /// <summary>
        /// Shows the page on the device's screen, which here is the console: one line naming the
        /// address and where it opens. A text that is not an absolute address throws, as on a
        /// phone.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            var address = new Uri(uri, UriKind.Absolute);
            var where = launchMode == BrowserLaunchMode.External ? "browser" : "in-app browser";
            Console.Out.WriteLine($"[{where}] {address.AbsoluteUri}");
            return Task.CompletedTask;
        }
    }
}
