/*
 * Receiver callback for data strings arriving through SignalR.
 */
namespace BraroVan.Helpers.Interface
{
    public interface ISignalRHelper
    {
        void OnDataReceived(string dataWoBundle);
    }
}
