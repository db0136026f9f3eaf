// Stand-in for Android.Text.InputTypes: the kind of text a field takes.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        TextVariationFilter = 0xb0,
    }
}
