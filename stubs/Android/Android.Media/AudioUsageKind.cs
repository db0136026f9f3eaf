// Stand-in for Android.Media.AudioUsageKind: what a sound is used for.
namespace Android.Media
{
    public enum AudioUsageKind
    {
        Unknown = 0,
        VoiceCommunication = 2,
        NotificationRingtone = 6,
    }
}
