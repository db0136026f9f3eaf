// Stand-in for Xamarin.Forms.Platform.Android's ColorExtensions: a Xamarin.Forms colour as an Android colour.
using AColor = global::Android.Graphics.Color;

namespace Xamarin.Forms.Platform.Android
{
    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor(Channel(self.R), Channel(self.G), Channel(self.B), Channel(self.A));

        static byte Channel(double value) => (byte)(value <= 0 ? 0 : value >= 1 ? 255 : value * 255);
    }
}
