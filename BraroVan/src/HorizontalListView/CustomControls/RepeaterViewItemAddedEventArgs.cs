using System;
using Xamarin.Forms;

namespace HorizontalListView.CustomControls
{
    /// <summary>
    /// A RepeaterView made View from its ItemTemplate for the item Model.
    /// </summary>
    public class RepeaterViewItemAddedEventArgs : EventArgs
    {
        public RepeaterViewItemAddedEventArgs(View view, object model)
        {
            View = view;
            Model = model;
        }

        public View View { get; }

        public object Model { get; }
    }
}
