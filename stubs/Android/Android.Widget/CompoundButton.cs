// Stand-in for Android.Widget.CompoundButton: a button with a checked state.
using Android.Content;

namespace Android.Widget
{
    public abstract class CompoundButton : Button
    {
        protected CompoundButton(Context context)
            : base(context)
        {
        }

        public bool Checked { get; set; }
    }
}
