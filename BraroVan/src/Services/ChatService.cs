using System.Threading.Tasks;
using BraroVan.Statics;

namespace BraroVan.Services
{
    /// <summary>
    /// Sends and receives the strings of the session/chat channel (SignalRCore). Session data
    /// is "@sessd:" or "@invitereq:" followed by the JSON of a SessionRequestObject.
    /// </summary>
    public class ChatService
    {
        public ChatService()
        {
        }

        /// <summary>
        /// Sends data through the hub, connecting first when the connection is down.
        /// </summary>
        public async Task SendDataAsync(string data)
        {
            if (!SignalRCore.Current.IsConnected)
            {
                await SignalRCore.Current.CheckSignalRConnectionStatusOneStep("", "ChatService");
            }
            await SignalRCore.Current.SendData(data);
        }

        /// <summary>
        /// Hands data received from the hub to the open call and chat screens (see
        /// SignalRCore.DispatchToScreens).
        /// </summary>
        public void HandleDataReceived(string data)
        {
            SignalRCore.Current.DispatchToScreens(data);
        }
    }
}
