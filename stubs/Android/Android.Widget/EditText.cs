// Stand-in for Android.Widget.EditText: a text view the user types into.
using Android.Content;

namespace Android.Widget
{
    public class EditText : TextView
    {
        public EditText(Context context)
            : base(context)
        {
        }
    }
}
