// Stand-in for ImageCircle.Forms.Plugin.Abstractions.CircleImage of the ImageCircle.Forms.Plugin
// package (not served here). The app sets only Image properties on it (Source, Aspect, sizes).
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    /// <summary>
    /// An Image that the platform renderer clips to a circle.
    /// </summary>
    public class CircleImage : Image
    {
    }
}
