/*
 * Platform clipboard access: reads text from the clipboard and writes text to it.
 */
namespace BraroVan.Helpers.Interface
{
    public interface IClipboardService
    {
        string GetTextFromClipboard();
        void SendTextToClipboard(string text);
    }
}
