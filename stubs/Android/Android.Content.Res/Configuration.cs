// Stand-in for Android.Content.Res.Configuration: the device configuration handed to OnConfigurationChanged (the
// stand-in's configuration never changes, so no member of it is read).
namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
    }
}
