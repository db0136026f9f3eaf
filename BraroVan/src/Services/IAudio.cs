/*
 * Declares MP3 playback returning bool directly, WAV playback awaited as Task<bool>, and ringtone.
 */
using System.Threading.Tasks;

namespace BraroVan.Services
{
    public interface IAudio
    {
        bool PlayMp3File(string fileName);

        Task<bool> PlayWavFile(string fileName);

        void ringtone();
    }
}
