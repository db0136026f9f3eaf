/*
 * Delegate for repeater view item-added events, carrying RepeaterViewItemAddedEventArgs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

namespace HorizontalListView.CustomControls
{
    public delegate void RepeaterViewItemAddedEventHandler(object sender, RepeaterViewItemAddedEventArgs args);
}
