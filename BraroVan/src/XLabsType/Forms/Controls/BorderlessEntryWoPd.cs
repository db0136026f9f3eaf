using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// BorderlessEntry that the platform also draws without padding, so its text sits flush with its edges.
    /// </summary>
    public class BorderlessEntryWoPd : BorderlessEntry
    {
    }
}
