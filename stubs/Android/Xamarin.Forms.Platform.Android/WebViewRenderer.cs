// Stand-in for Xamarin.Forms.Platform.Android's WebViewRenderer: renders a Xamarin.Forms WebView as a native web view.
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(AContext context)
            : base(context)
        {
        }
    }
}
