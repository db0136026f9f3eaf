/*
 * Closes the generic model-bound content page base over the main entrance view model as an empty
 * abstract class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages
{
    public abstract class MainEntrancePageXaml : Base.ModelBoundContentPage<ViewModels.MainEntranceViewModel> { }
}
