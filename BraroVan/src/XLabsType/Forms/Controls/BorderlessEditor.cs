using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Editor that the platform draws without background, frame or padding; the renderer shows
    /// Placeholder in PlaceholderColor.
    /// </summary>
    public class BorderlessEditor : Editor
    {
    }
}
