// Stand-in for Android.Views.Window: an activity's window, its flags and status bar colour (kept) and its content
// (DecorView, where the activity's views live).
using Android.Content;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
            Context = context;
            DecorView = new LinearLayout(context);
        }

        public Context Context { get; }

        public View DecorView { get; }

        /// <summary>The window flags added and not cleared.</summary>
        public WindowManagerFlags Flags { get; private set; }

        public int StatusBarColor { get; private set; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetStatusBarColor(Android.Graphics.Color color) => StatusBarColor = color.ToArgb();
    }
}
