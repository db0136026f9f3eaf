// Stand-in for Android.Content.Res.Orientation: the screen's orientation in a configuration.
namespace Android.Content.Res
{
    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
        Square = 3,
    }
}
