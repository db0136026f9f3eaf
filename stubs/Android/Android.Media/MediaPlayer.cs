// Stand-in for Android.Media.MediaPlayer: plays a sound resource; the stand-in's phone has no speaker, so starting
// only marks it as playing.
using System;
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

        // The stand-in's sound has no length: playback never ends, so Completion is never raised.
        public event EventHandler Completion { add { } remove { } }

        public void Release() => IsPlaying = false;
    }
}
