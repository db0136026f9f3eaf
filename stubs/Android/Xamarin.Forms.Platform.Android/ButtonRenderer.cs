// Stand-in for Xamarin.Forms.Platform.Android's ButtonRenderer: renders a Xamarin.Forms Button as a native button.
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(AContext context)
            : base(context)
        {
        }
    }
}
