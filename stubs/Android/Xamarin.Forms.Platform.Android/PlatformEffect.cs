// Stand-in for Xamarin.Forms.Platform.Android's PlatformEffect: an effect on an element's native view (Control) and
// its container.
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;

namespace Xamarin.Forms.Platform.Android
{
    public abstract class PlatformEffect : PlatformEffect<AViewGroup, AView>
    {
    }
}
