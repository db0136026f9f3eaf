/*
 * Platform hook that shows or hides the activity on the lock screen.
 */
namespace BraroVan.Helpers.Interface
{
    public interface IShowOnLockScreen
    {
        void ShowActivityOnLockScreen(bool _show);
    }
}
