// Stand-in for Android.App.DatePickerDialog: a dialog picking a date (month 0-based, as on Android).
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
    }
}
