// Stand-in for Android.App.DatePickerDialog: a dialog picking a date (month 0-based, as on Android); its OK button
// (SetDate) reports the date (DateSet), then dismisses the dialog.
using System;
using Android.Content;

namespace Android.App
{
    public class DatePickerDialog : Dialog
    {
        public DatePickerDialog(Context context, int year, int monthOfYear, int dayOfMonth)
            : base(context)
        {
            Year = year;
            Month = monthOfYear;
            DayOfMonth = dayOfMonth;
        }

        public int Year { get; set; }

        public int Month { get; set; }

        public int DayOfMonth { get; set; }

        public event EventHandler DateSet;

        public void SetDate(int year, int monthOfYear, int dayOfMonth)
        {
            Year = year;
            Month = monthOfYear;
            DayOfMonth = dayOfMonth;
            DateSet?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }
}
