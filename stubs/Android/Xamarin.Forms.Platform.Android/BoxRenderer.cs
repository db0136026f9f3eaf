// Stand-in for Xamarin.Forms.Platform.Android's BoxRenderer: renders a Xamarin.Forms BoxView.
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class BoxRenderer : VisualElementRenderer<BoxView>
    {
        public BoxRenderer(AContext context)
            : base(context)
        {
        }
    }
}
