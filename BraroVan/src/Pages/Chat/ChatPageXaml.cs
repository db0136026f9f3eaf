/*
 * Abstract content page base that binds its page model to ChatViewModel for chat pages.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Chat
{
    public abstract class ChatPageXaml : BraroVan.Pages.Base.ModelBoundContentPage<BraroVan.ViewModels.ChatViewModel>
    {
        protected ChatPageXaml()
        {
        }
    }
}
