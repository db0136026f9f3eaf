/*
 * Platform hook that shows a message as a toast.
 */
namespace BraroVan.Helpers.Interface
{
    public interface IToast
    {
        void Show(string message);
    }
}
