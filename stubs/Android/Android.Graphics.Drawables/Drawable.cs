// Stand-in for Android.Graphics.Drawables.Drawable: something a view draws as its background (nothing is drawn
// here; a view keeps whether it has one).
namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }
}
