// Stand-in for Android.Media.MediaPlayer: plays a sound resource; the stand-in's phone has no speaker, so starting
// only marks it as playing.
using Android.Content;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        MediaPlayer()
        {
        }

        public bool IsPlaying { get; private set; }

        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer();

        public void Start() => IsPlaying = true;
    }
}
