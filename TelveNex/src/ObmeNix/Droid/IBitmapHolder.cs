/*
 * Declares one member that hands an Android bitmap to an implementer.
 */
using Android.Graphics;

namespace ObmeNix.Droid
{
    public interface IBitmapHolder
    {
        void SetImageBitmap(Bitmap bmp);
    }
}
