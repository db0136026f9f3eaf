/*
 * Empty abstract page base that fixes the bound view model to PujaDetailViewModel for derived
 * pages.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BraroVan.Pages.Base;
using BraroVan.ViewModels;

namespace BraroVan.Pages.Pujas
{
    /// <summary>
    /// Adds no members, so all behavior comes from ModelBoundContentPage.
    /// </summary>
    public abstract class PujaDetailPageXaml : ModelBoundContentPage<PujaDetailViewModel>
    {
    }
}
