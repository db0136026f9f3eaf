// Stand-in for Android.Widget.ImageView: shows an image; keeps the resource or bitmap set on it.
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public int ImageResource { get; private set; }

        public Bitmap ImageBitmap { get; private set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
            ImageBitmap = null;
        }

        public void SetImageBitmap(Bitmap bm)
        {
            ImageBitmap = bm;
            ImageResource = 0;
        }
    }
}
