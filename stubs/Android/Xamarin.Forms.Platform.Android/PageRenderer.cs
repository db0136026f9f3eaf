// Stand-in for Xamarin.Forms.Platform.Android's PageRenderer: renders a Xamarin.Forms page.
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(AContext context)
            : base(context)
        {
        }
    }
}
