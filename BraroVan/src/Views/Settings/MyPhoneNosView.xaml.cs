/*
 * Code-behind that only builds its XAML-declared page; all other behaviour comes from the
 * inherited base view.
 */
using BraroVan.ViewModels;
using BraroVan.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPhoneNosView : NonPersistentSelectedItemListView
    {
        public MyPhoneNosView()
        {
            // Creates the controls declared in the paired XAML, so named elements exist only after
            // this call.
            InitializeComponent();
        }
    }
}
