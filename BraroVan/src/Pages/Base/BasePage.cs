/*
 * Base content page whose back-button hook returns true unless overridden.
 */
using Xamarin.Forms;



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
