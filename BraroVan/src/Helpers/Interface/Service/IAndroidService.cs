/*
 * Platform hook that starts and stops an Android service.
 */
namespace BraroVan.Helpers.Interface.Service
{
    public interface IAndroidService
    {
        void StartService();
        void StopService();
    }
}
