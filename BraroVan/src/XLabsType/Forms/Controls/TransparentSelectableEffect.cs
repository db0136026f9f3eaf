using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Gives a tappable view the platform's selectable-item background (the ripple on Android)
    /// over a transparent fill. The Android head exports it as "ObmeNix.TransparentSelectableEffect".
    /// </summary>
    public class TransparentSelectableEffect : RoutingEffect
    {
        public TransparentSelectableEffect()
            : base("ObmeNix.TransparentSelectableEffect")
        {
        }
    }
}
