/*
 * Code-behind for a list view whose content comes from XAML, built on
 * NonPersistentSelectedItemListView.
 */
using BraroVan.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using ImageCircle.Forms.Plugin.Abstractions;

namespace BraroVan.Views.Services
{
    public partial class ServicesListView : NonPersistentSelectedItemListView
    {
        public ServicesListView()
        {
            // Loads the XAML markup; named elements declared there stay null until this runs.
            InitializeComponent();
        }
    }
}
