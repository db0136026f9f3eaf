// Stand-in for Android.Media.AudioContentType: what a sound is.
namespace Android.Media
{
    public enum AudioContentType
    {
        Unknown = 0,
        Sonification = 4,
    }
}
