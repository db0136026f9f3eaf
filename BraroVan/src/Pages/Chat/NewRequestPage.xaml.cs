/*
 * Shows a compiled XAML page bound to NewRequestViewModel that plays a sound, passing the view
 * model's title, when it appears, and turns the playSound flag off when it disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Pages.Base;
using BraroVan.ViewModels.Chat;

namespace BraroVan.Pages.Chat
{
    public abstract class NewRequestPageXaml : ModelBoundContentPage<NewRequestViewModel>
    {
        protected NewRequestPageXaml() { }

    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewRequestPage : NewRequestPageXaml
    {
        public NewRequestPage()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.PlaySoundCommand.Execute(ViewModel.Title);
        }

        protected override async void OnDisappearing()
        {
            // The flag is cleared before base.OnDisappearing runs, so it is already false during
            // the base handling.
            ViewModel.playSound = false;
            base.OnDisappearing();
        }
    }
}
