// Stand-in for Android.Service.Notification.StatusBarNotification: a notification in the shade (with its tag and id).
namespace Android.Service.Notification
{
    /// <summary>
    /// Holds only these five values; Android's class also has Key, User and GroupKey.
    /// </summary>
    public class StatusBarNotification : Java.Lang.Object
    {
        internal StatusBarNotification(string packageName, string tag, int id, Android.App.Notification notification, long postTime)
        {
            PackageName = packageName;
            Tag = tag;
            Id = id;
            Notification = notification;
            PostTime = postTime;
        }

        public string PackageName { get; }

        public string Tag { get; }

        public int Id { get; }

        public Android.App.Notification Notification { get; }

        public long PostTime { get; }
    }
}
