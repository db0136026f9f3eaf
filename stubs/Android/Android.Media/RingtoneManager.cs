// Stand-in for Android.Media.RingtoneManager: the phone's default sounds (their addresses are Android's settings
// URIs) and ringtones to play them.
using Android.Content;

namespace Android.Media
{
    public class RingtoneManager : Java.Lang.Object
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            switch (type)
            {
                case RingtoneType.Ringtone: return Android.Net.Uri.Parse("content://settings/system/ringtone");
                case RingtoneType.Notification: return Android.Net.Uri.Parse("content://settings/system/notification_sound");
                case RingtoneType.Alarm: return Android.Net.Uri.Parse("content://settings/system/alarm_alert");
                default: return null;
            }
        }

        public static Ringtone GetRingtone(Context context, Android.Net.Uri uri) => new Ringtone();
    }
}
