/*
 * Closes the generic ModelBoundContentPage over ExpertsAViewModel, giving derived pages a
 * non-generic abstract base class.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using BraroVan.ViewModels.Experts;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using ImageCircle.Forms.Plugin.Abstractions;

namespace BraroVan.Pages.Experts
{

    public abstract class ExpertListAPageXaml : ModelBoundContentPage<ExpertsAViewModel> { }

}
