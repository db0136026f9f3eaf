// Stand-in for Android.Graphics.Typeface: a font (the app only caches typefaces by key; none is made here).
namespace Android.Graphics
{
    public class Typeface : Java.Lang.Object
    {
    }
}
