/*
 * Gives the XAML page a non-generic base bound to ExpertEarningsViewModel.
 */
using BraroVan.ViewModels;
using BraroVan.Pages.Base;

namespace BraroVan.Pages.Billing {
    public abstract class ExpertEarningsPageXaml : ModelBoundContentPage<ExpertEarningsViewModel> {
    }
}
