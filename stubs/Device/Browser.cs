// Stand-in for the platform's web view behind Xamarin.Forms' WebView (Android's WebView with the renderer's client):
// it loads the view's address with a plain HTTP GET, one redirect at a time, raises Navigating before each address
// (the app may cancel it) and Navigated when the page has come or failed, and keeps the page's text for the screen.
using System;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DeviceStandIn
{
    static class Browser
    {
        sealed class Loaded
        {
            public int Load;
            public string Text;
        }

        static readonly ConditionalWeakTable<WebView, Loaded> views = new ConditionalWeakTable<WebView, Loaded>();

        /// <summary>A web view shown for the first time loads its source, and again whenever the source changes (main looper).</summary>
        public static void Attach(WebView view)
        {
            if (views.TryGetValue(view, out _))
                return;
            var loaded = new Loaded();
            views.Add(view, loaded);
            view.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == WebView.SourceProperty.PropertyName)
                    LoadAsync(view, loaded);
            };
            LoadAsync(view, loaded);
        }

        /// <summary>The text of the page the view shows (null while it loads or before it has loaded).</summary>
        public static string TextOf(WebView view) => views.TryGetValue(view, out var loaded) ? loaded.Text : null;

        static async void LoadAsync(WebView view, Loaded loaded)
        {
            if (!(view.Source is UrlWebViewSource source) || string.IsNullOrEmpty(source.Url))
                return;
            int load = ++loaded.Load;
            loaded.Text = null;
            string url = source.Url;
            var controller = (IWebViewController)view;
            var handler = new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = view.Cookies ?? new CookieContainer() };
            using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) })
            {
                while (true)
                {
                    var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
                    controller.SendNavigating(navigating);
                    if (navigating.Cancel || load != loaded.Load)
                        return;
                    string text;
                    var result = WebNavigationResult.Success;
                    try
                    {
                        using (var response = await client.GetAsync(url))
                        {
                            if ((int)response.StatusCode >= 300 && (int)response.StatusCode < 400 && response.Headers.Location != null)
                            {
                                url = new Uri(new Uri(url), response.Headers.Location).ToString();
                                continue;
                            }
                            text = await response.Content.ReadAsStringAsync();
                            if (!response.IsSuccessStatusCode)
                                result = WebNavigationResult.Failure;
                        }
                    }
                    catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
                    {
                        text = "(the page could not be loaded: " + e.Message + ")";
                        result = WebNavigationResult.Failure;
                    }
                    if (load != loaded.Load)
                        return;
                    loaded.Text = text;
                    controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result));
                    return;
                }
            }
        }
    }
}
