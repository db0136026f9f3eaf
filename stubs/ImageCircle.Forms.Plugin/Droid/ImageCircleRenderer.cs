// Stand-in for ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer of the ImageCircle.Forms.Plugin package (not served
// here): the Android head calls Init once at start. The real renderer clips CircleImage's bitmap to a circle; the
// Android stand-in draws nothing, so there is nothing to register and Init only notes that it ran.
namespace ImageCircle.Forms.Plugin.Droid
{
    public class ImageCircleRenderer
    {
        /// <summary>Whether Init has run.</summary>
        public static bool IsInitialized { get; private set; }

        /// <summary>Readies the renderer (the real one only keeps the linker from dropping it).</summary>
        public static void Init()
        {
            IsInitialized = true;
        }
    }
}
