// Stand-in for FFImageLoading.Forms.Platform.CachedImageRenderer of the Xamarin.FFImageLoading.Forms package (not
// served here): the Android head calls Init once at start. The real renderer loads CachedImage's bitmap through the
// image cache; the Android stand-in draws nothing, so Init only keeps what it was asked.
namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        /// <summary>Whether Init has run.</summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>Whether Init asked for the fast renderer.</summary>
        public static bool FastRendererEnabled { get; private set; }

        /// <summary>Readies the renderer; enableFastRenderer picks the fast renderer (the real one's default is null: no).</summary>
        public static void Init(bool? enableFastRenderer)
        {
            FastRendererEnabled = enableFastRenderer == true;
            IsInitialized = true;
        }
    }
}
