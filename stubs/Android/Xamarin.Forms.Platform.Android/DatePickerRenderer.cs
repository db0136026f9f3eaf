// Stand-in for Xamarin.Forms.Platform.Android's DatePickerRenderer: renders a Xamarin.Forms DatePicker as a native
// field opening a date dialog (made by CreateDatePickerDialog; month 0-based, as on Android).
using global::Android.App;
using AContext = global::Android.Content.Context;

namespace Xamarin.Forms.Platform.Android
{
    public class DatePickerRenderer : ViewRenderer<DatePicker, global::Android.Widget.EditText>
    {
        public DatePickerRenderer(AContext context)
            : base(context)
        {
        }

        protected virtual DatePickerDialog CreateDatePickerDialog(int year, int month, int day) => new DatePickerDialog(Context, year, month, day);
    }
}
