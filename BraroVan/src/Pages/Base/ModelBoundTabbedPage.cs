using Xamarin.Forms;

namespace BraroVan.Pages.Base
{
    /// <summary>
    /// Use this type in the inheritence chain of pages if your page will have a ViewModel and TabbedPage will be the base type
    /// </summary>
    /// <typeparam name="TViewModel"></typeparam>
    public abstract class ModelBoundTabbedPage<TViewModel> : TabbedPage
        where TViewModel : ViewModels.Base.BaseViewModel
    {
        protected TViewModel ViewModel => base.BindingContext as TViewModel;
        public new TViewModel BindingContext
        {
            set
            {
                base.BindingContext = value;
                base.OnPropertyChanged(nameof(BindingContext));
            }
        }
    }
}
