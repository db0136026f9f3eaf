// Stand-in for Xamarin.Forms.Platform.Android's EditorRenderer: renders a Xamarin.Forms Editor as a native multi-line text field.
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class EditorRenderer : ViewRenderer<Editor, global::Android.Widget.EditText>
    {
        public EditorRenderer(AContext context)
            : base(context)
        {
        }
    }
}
