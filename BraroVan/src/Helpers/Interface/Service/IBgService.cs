/*
 * Starts background services and work managers, each reporting success as a bool; one overload
 * also takes user and messenger ids.
 */
namespace BraroVan.Helpers.Interface.Service
{
    public interface IBgService
    {
        bool StartBgSignalService();
        bool StartBgKeepAwakeService();
        bool StartKeepAwakeFGServiceByJS();
        bool StartKeepAliveWorkManager();
        bool StartKeepAliveWorkManager(string UserId, string MessengerId);
    }
}
