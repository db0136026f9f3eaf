// Stand-in for Android.App.AlarmType: the clock an alarm's trigger time is on (RTC: wall clock in Unix
// milliseconds; elapsed: milliseconds since boot).
namespace Android.App
{
    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3,
    }
}
