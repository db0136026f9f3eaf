/*
 * Gives XAML pages a non-generic abstract base bound to InviteRequestViewModel through
 * ModelBoundContentPage.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Chat
{
    public abstract class InviteRequestPageXaml : ModelBoundContentPage<InviteRequestViewModel>
    {
        protected InviteRequestPageXaml() { }
    }

}
