using Android.App;
using Android.Content;
using Android.OS;

namespace TelveNex.Droid.Services
{
    /// <summary>
    /// An alarm that sends a pending intent at an exact time, also while the phone dozes where Android allows it
    /// (API 23 and later). Setting it again for the same pending intent replaces the earlier one.
    /// </summary>
    public static class ExactAlarm
    {
        public static void Set(Context context, long triggerAtMillis, PendingIntent pendingIntent)
        {
            AlarmManager alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, triggerAtMillis, pendingIntent);
            }
            else
            {
                alarmManager.SetExact(AlarmType.RtcWakeup, triggerAtMillis, pendingIntent);
            }
        }
    }
}
