// Stand-in for Xamarin.Forms.Platform.Android's DatePickerRenderer: renders a Xamarin.Forms DatePicker as a native
// field opening a date dialog (made by CreateDatePickerDialog; month 0-based, as on Android) when the picker is
// focused; the date chosen there becomes the picker's.
using System;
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

        protected override void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            if (!e.Focus)
                return;
            e.Result = true;
            DateTime date = Element.Date;
            DatePickerDialog dialog = CreateDatePickerDialog(date.Year, date.Month - 1, date.Day);
            dialog.DateSet += (s, a) => Element.Date = new DateTime(dialog.Year, dialog.Month + 1, dialog.DayOfMonth);
            dialog.Show();
        }
    }
}
