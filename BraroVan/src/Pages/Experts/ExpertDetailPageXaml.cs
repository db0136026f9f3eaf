/*
 * Declares ExpertDetailPage as a partial class, and its non-generic base bound to
 * ExpertDetailViewModel through ModelBoundContentPage.
 */
using BraroVan.Pages.Base;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BraroVan.Pages.Experts
{
    public partial class ExpertDetailPage : ExpertDetailPageXaml
    {
    }

    public abstract class ExpertDetailPageXaml : ModelBoundContentPage<ExpertDetailViewModel>
    {
        protected ExpertDetailPageXaml()
        {
        }
    }
}
