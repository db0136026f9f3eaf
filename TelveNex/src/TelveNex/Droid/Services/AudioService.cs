/*
 * Plays short bundled sounds and the default notification tone on Android, and is offered to
 * shared code as an IAudio implementation through the Xamarin.Forms dependency service.
 * PlayWavFile maps a known file name to a raw resource, creates a MediaPlayer for it and frees
 * that player when playback ends, while ringtone plays the system notification sound.
 */
using System;
using System.Threading.Tasks;
using Android.Media;
using TelveNex.Droid;
using BraroVan.Services;

[assembly: Xamarin.Forms.Dependency(typeof(TelveNex.Droid.Services.AudioService))]
namespace TelveNex.Droid.Services
{
    public class AudioService : IAudio
    {
        MediaPlayer _mediaPlayer;

        public AudioService()
        {
        }

        public bool PlayMp3File(string fileName)
        {
            return true;
        }

        /// <summary>
        /// Only the two names matched below produce sound; any other name returns true without
        /// playing anything.
        /// </summary>
        public async Task<bool> PlayWavFile(string fileName)
        {
            if (fileName == "click.wav")
            {
                _mediaPlayer = MediaPlayer.Create(global::Android.App.Application.Context, Resource.Raw.button_click);
            }
            else if (fileName == "ringin.wav")
            {
                _mediaPlayer = MediaPlayer.Create(global::Android.App.Application.Context, Resource.Raw.ring_in);
            }
            else
            {
                return true;
            }


            // The local copy lets the completion handler release the exact player it was attached
            // to, even if a later call has already put a new one in _mediaPlayer.
            var player = _mediaPlayer;
            player.Completion += (s, e) => player.Release();
            _mediaPlayer.Start();
            return true; ;
        }

        public void ringtone()
        {
            try
            {
                var uri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
                var ringtone = RingtoneManager.GetRingtone(global::Android.App.Application.Context, uri);
                ringtone.Play();

            }
            catch (Exception ex)
            {
            }
        }

    }
}
