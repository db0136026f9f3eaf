// Stand-in for FFImageLoading.Forms.CachedImage of the Xamarin.FFImageLoading.Forms package (not
// served here). The app uses Source/SourceProperty, Aspect and DownsampleToViewSize; the first two
// are the Image ones.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An Image whose bitmap the platform loads through a cache; DownsampleToViewSize asks it to
    /// decode the picture at the size of the view rather than at full size.
    /// </summary>
    public class CachedImage : Image
    {
        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public bool DownsampleToViewSize
        {
            get { return (bool)GetValue(DownsampleToViewSizeProperty); }
            set { SetValue(DownsampleToViewSizeProperty, value); }
        }
    }
}
