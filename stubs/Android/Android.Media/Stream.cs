// Stand-in for Android.Media.Stream: the audio stream a sound plays on.
namespace Android.Media
{
    public enum Stream
    {
        Ring = 2,
    }
}
