using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Entry that the platform draws without its underline or frame; the page draws its own lines
    /// around it.
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}
