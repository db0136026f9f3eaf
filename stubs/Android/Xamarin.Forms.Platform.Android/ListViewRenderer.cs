// Stand-in for Xamarin.Forms.Platform.Android's ListViewRenderer: renders a Xamarin.Forms ListView as a native list view.
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer(AContext context)
            : base(context)
        {
        }
    }
}
