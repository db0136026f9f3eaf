/*
 * Gives shared code, through the Xamarin.Forms dependency service, a way to wipe Android WebView
 * cookies.
 */
using Android.Webkit;
using BraroVan.Helpers.Interface;

[assembly: Xamarin.Forms.Dependency(typeof(TelveNex.Droid.Helpers.ClearCookies))]
namespace TelveNex.Droid.Helpers
{
    public class ClearCookies : IClearCookies
    {
        public void ClearAllCookies()
        {
            CookieManager instance = CookieManager.Instance;
            // Clears every stored cookie, not just one site's.
            instance.RemoveAllCookie();
        }
    }
}
