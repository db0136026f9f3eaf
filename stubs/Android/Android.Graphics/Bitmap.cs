// Stand-in for Android.Graphics.Bitmap: an image, kept as the encoded bytes it was read from (nothing is drawn here).
namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(byte[] data)
        {
            Data = data;
        }

        internal byte[] Data { get; }

        public int ByteCount => Data.Length;
    }
}
