// Stand-in for Android.App.TimePickerDialog: a dialog picking a time of day.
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
    }
}
