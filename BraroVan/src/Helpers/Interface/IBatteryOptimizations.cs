/*
 * Platform hook that checks whether battery optimizations are enabled and starts the related
 * setting.
 */
namespace BraroVan.Helpers.Interface
{
    public interface IBatteryOptimizations
    {
        void StartSetting();
        bool CheckIsEnableBatteryOptimizations();
    }
}
