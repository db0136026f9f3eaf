/*
 * Declares a single parameterless call that starts the alarm service.
 */
namespace BraroVan.Services
{
    public interface IAlarmManagerService
    {
        void InitiateAlarmService();
    }
}
