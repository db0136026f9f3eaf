// Stand-in for Xamarin.Forms.Platform.Android's EntryRenderer: renders a Xamarin.Forms Entry as a native text field.
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
    {
        public EntryRenderer(AContext context)
            : base(context)
        {
        }
    }
}
