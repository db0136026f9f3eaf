// Stand-in for Android.Webkit.WebView: a web page view; it keeps its client (no page is loaded here).
using Android.Content;
using Android.Views;

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        public WebView(Context context)
            : base(context)
        {
        }

        public WebViewClient WebViewClient { get; private set; }

        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;
    }
}
