// Stand-in for Android.Widget.CompoundButton: a button with a checked state; a change raises CheckedChange.
using System;
using Android.Content;

namespace Android.Widget
{
    public abstract class CompoundButton : Button
    {
        bool isChecked;

        protected CompoundButton(Context context)
            : base(context)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }
}
