/*
 * Closes the generic ModelBoundContentPage over ExpertProfileViewModel, giving derived pages a
 * non-generic abstract base class.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

namespace BraroVan.Pages.Experts
{
    public abstract class ExpertProfilePageXaml : ModelBoundContentPage<ExpertProfileViewModel> { }
}
