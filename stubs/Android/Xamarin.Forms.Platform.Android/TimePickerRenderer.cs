// Stand-in for Xamarin.Forms.Platform.Android's TimePickerRenderer: renders a Xamarin.Forms TimePicker as a native
// field opening a time dialog (made by CreateTimePickerDialog) when the picker is focused; the time chosen there
// becomes the picker's.
using System;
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

        protected override void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            if (!e.Focus)
                return;
            e.Result = true;
            TimePickerDialog dialog = CreateTimePickerDialog(Element.Time.Hours, Element.Time.Minutes);
            dialog.TimeSet += (s, a) => Element.Time = new TimeSpan(dialog.HourOfDay, dialog.Minute, 0);
            dialog.Show();
        }
    }
}
