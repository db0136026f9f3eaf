// Stand-in for Xamarin.Forms.Platform.Android's TimePickerRenderer: renders a Xamarin.Forms TimePicker as a native
// field opening a time dialog (made by CreateTimePickerDialog).
using global::Android.App;
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class TimePickerRenderer : ViewRenderer<TimePicker, global::Android.Widget.EditText>
    {
        public TimePickerRenderer(AContext context)
            : base(context)
        {
        }

        protected virtual TimePickerDialog CreateTimePickerDialog(int hours, int minutes) => new TimePickerDialog(Context, hours, minutes);
    }
}
