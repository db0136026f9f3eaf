// Stand-in for Android.App.NotificationChannel: a category of notifications. Nothing lights, vibrates or sounds on
// the stand-in's screen, so those settings are taken and dropped.
using Android.Media;

namespace Android.App
{
    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        public void EnableLights(bool lights)
        {
        }

        public void EnableVibration(bool vibration)
        {
        }

        public void SetShowBadge(bool showBadge)
        {
        }

        public void SetVibrationPattern(long[] vibrationPattern)
        {
        }

        public void SetSound(Android.Net.Uri sound, AudioAttributes audioAttributes)
        {
        }
    }
}
