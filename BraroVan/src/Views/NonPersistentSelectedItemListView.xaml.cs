/*
 * A list view that clears its selection as soon as an item is selected.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views
{
    public partial class NonPersistentSelectedItemListView : ListView
    {

        public NonPersistentSelectedItemListView() : base()
        {
            ItemSelected += (sender, e) =>
            {
                // Clearing it means tapping the same row again counts as a new selection.
                SelectedItem = null;
            };
        }
    }
}
