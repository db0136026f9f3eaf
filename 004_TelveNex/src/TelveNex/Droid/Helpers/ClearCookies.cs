using Android.Webkit;
using BraroVan.Helpers.Interface;

namespace TelveNex.Droid.Helpers
{
    public class ClearCookies : IClearCookies
    {
        public void ClearAllCookies()
        {
            CookieManager instance = CookieManager.Instance;
            instance.RemoveAllCookie();
        }
    }
}
