/*
 * Code-behind for a XAML view deriving from NonPersistentSelectedItemListView; its constructor
 * only loads the compiled markup.
 */
using BraroVan.Models;
using BraroVan.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BraroVan.Views.Pujas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PujaListView : NonPersistentSelectedItemListView
    {
        public PujaListView()
        {
            // Builds the controls declared in the XAML; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
