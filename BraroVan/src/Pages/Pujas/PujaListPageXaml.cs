/*
 * Abstract page base that ties PujasListViewModel to ModelBoundContentPage and adds no members or
 * setup of its own.
 */
namespace BraroVan.Pages.Pujas {
    using BraroVan.Pages.Base;
    using BraroVan.ViewModels;
    using Xamarin.Forms;
    
    public abstract class PujaListPageXaml : ModelBoundContentPage<PujasListViewModel> {
        
        protected PujaListPageXaml() {
        }
    }
}
