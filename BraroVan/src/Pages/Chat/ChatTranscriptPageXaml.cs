using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.Chat
{
    /// <summary>
    /// Closes the generic base over ChatTranscriptViewModel so the page's XAML root can name it.
    /// </summary>
    public abstract class ChatTranscriptPageXaml : ModelBoundContentPage<ChatTranscriptViewModel>
    {
        protected ChatTranscriptPageXaml()
        {
        }
    }
}
