using BraroVan.Models;
using BraroVan.Views.MailBox;
using Xamarin.Forms;

namespace BraroVan.DataTemplateSelector
{
    /// <summary>
    /// Row of a mailbox thread message (ThreadMessagesPage): the user's own message
    /// (MBMessage.IsMessageByMe) gets OutgoingMessageViewCellN, the other person's
    /// IncomingMessageViewCellN with their picture.
    /// </summary>
    public class MailBoxMessageTemplateSelector : Xamarin.Forms.DataTemplateSelector
    {
        readonly DataTemplate incomingDataTemplate = new DataTemplate(typeof(IncomingMessageViewCellN));
        readonly DataTemplate outgoingDataTemplate = new DataTemplate(typeof(OutgoingMessageViewCellN));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var mbMessage = item as MBMessage;
            return mbMessage != null && mbMessage.IsMessageByMe ? outgoingDataTemplate : incomingDataTemplate;
        }
    }
}
