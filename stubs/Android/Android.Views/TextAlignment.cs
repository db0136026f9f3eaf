// Stand-in for Android.Views.TextAlignment: a text view's alignment.
namespace Android.Views
{
    public enum TextAlignment
    {
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6,
    }
}
