// Stand-in for Xamarin.Essentials.BrowserLaunchMode (the served package's netstandard build throws).
namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        /// <summary>
        /// A browser shown inside the app.
        /// </summary>
        SystemPreferred,

        /// <summary>
        /// The device's own browser app.
        /// </summary>
        External
    }
}
