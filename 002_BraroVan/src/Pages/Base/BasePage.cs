using Xamarin.Forms;
using Xamarin.Forms.Markup;

using WARP.Helper;
using WARP.Helper.UI;
using WARP.Managers;

using BraroVan.Managers;
using BraroVan.Pages.Talabat;

namespace BraroVan.Pages.Base
{
    public class BasePage : ContentPage
    {
        public BasePage()
        {
        }

        public virtual bool OnNavigationBackButtonPressed()
        {
            return true;
        }
    }
}
