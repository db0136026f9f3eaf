// Stand-in for Android.Media.Ringtone: a sound to play; the stand-in's phone has no speaker, so playing only marks it
// as playing.
namespace Android.Media
{
    public class Ringtone : Java.Lang.Object
    {
        internal Ringtone()
        {
        }

        public bool IsPlaying { get; private set; }

        public void Play() => IsPlaying = true;
    }
}
