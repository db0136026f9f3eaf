/*
 * Part of the target member view whose constructor only loads its compiled XAML.
 */
using BraroVan.Converters;
using BraroVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BraroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TargetMemberView : ContentView
    {
        public TargetMemberView()
        {
            // Creates the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
