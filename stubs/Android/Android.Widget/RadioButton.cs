// Stand-in for Android.Widget.RadioButton: one choice of a radio group.
using Android.Content;

namespace Android.Widget
{
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context)
            : base(context)
        {
        }
    }
}
