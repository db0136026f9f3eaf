/*
 * When the inherited override flag is set, Page2 installs a back action that asks the user to
 * confirm before popping it from the navigation stack.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace XFNavBarBackBtnClickOverride
{
    public partial class Page2 : BraroVan.Pages.Base.GoBackContentPage
    {
        public Page2 ()
        {
            InitializeComponent();

            var tempContentPage = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.LastOrDefault ();

            if(EnableBackButtonOverride )
            {
                CustomBackButtonAction = async () => {

                    var didUserAgreed = await this.DisplayAlert(null, "Hey wait now! are you sure you want to go back?", "Yes go back", "Nope");
                    // DisplayAlert yields true only for the accept button, so Nope keeps the page.
                    if( didUserAgreed )
                        await this.Navigation.PopAsync();

                };
            }
        }
    }
}
