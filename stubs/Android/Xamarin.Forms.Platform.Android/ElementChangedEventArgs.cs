// Stand-in for Xamarin.Forms.Platform.Android's ElementChangedEventArgs: a renderer's element was replaced.
using System;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Holds the old and new elements of a change exactly as passed in, with no checks.
    /// </summary>
    public class ElementChangedEventArgs<TElement> : EventArgs
        where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }
}
