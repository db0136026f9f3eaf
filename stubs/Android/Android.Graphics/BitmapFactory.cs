// Stand-in for Android.Graphics.BitmapFactory: reads an image file into a Bitmap; a missing or empty file gives null,
// as a failed decode does on Android.
using System.IO;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public static class BitmapFactory
    {
        public static async Task<Bitmap> DecodeFileAsync(string pathName)
        {
            if (string.IsNullOrEmpty(pathName) || !File.Exists(pathName))
                return null;
            var data = await File.ReadAllBytesAsync(pathName);
            return data.Length == 0 ? null : new Bitmap(data);
        }
    }
}
