// Stand-in for Android.App.TimePickerDialog: a dialog picking a time of day; its OK button (SetTime) reports the
// time (TimeSet), then dismisses the dialog.
using System;
using Android.Content;

namespace Android.App
{
    public class TimePickerDialog : Dialog
    {
        public TimePickerDialog(Context context, int hourOfDay, int minute)
            : base(context)
        {
            HourOfDay = hourOfDay;
            Minute = minute;
        }

        public int HourOfDay { get; set; }

        public int Minute { get; set; }

        public event EventHandler TimeSet;

        public void SetTime(int hourOfDay, int minute)
        {
            HourOfDay = hourOfDay;
            Minute = minute;
            TimeSet?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }
}
