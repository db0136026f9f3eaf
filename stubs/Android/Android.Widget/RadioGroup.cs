// Stand-in for Android.Widget.RadioGroup: a column of radio buttons of which at most one is checked; checking one
// unchecks the others.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context)
            : base(context)
        {
        }

        /// <summary>The id of the checked radio button (-1: none).</summary>
        public int CheckedRadioButtonId { get; private set; } = -1;

        public override void AddView(View child)
        {
            base.AddView(child);
            if (child is RadioButton radio)
            {
                radio.CheckedChange += (sender, e) =>
                {
                    if (e.IsChecked)
                        Checked(radio);
                };
                if (radio.Checked)
                    Checked(radio);
            }
        }

        void Checked(RadioButton radio)
        {
            CheckedRadioButtonId = radio.Id;
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton other && other != radio)
                    other.Checked = false;
        }
    }
}
