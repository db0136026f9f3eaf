// Stand-in for Xamarin.Forms.Platform.Android's PickerRenderer: renders a Xamarin.Forms Picker as a native field opening a list.
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(AContext context)
            : base(context)
        {
        }
    }
}
