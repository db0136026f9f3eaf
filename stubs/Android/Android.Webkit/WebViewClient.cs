// Stand-in for Android.Webkit.WebViewClient: is told when a web view's page starts and finishes loading.
using Android.Graphics;

namespace Android.Webkit
{
    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }
}
