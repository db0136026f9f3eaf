/*
 * Gives pages a typed view model on top of the Forms binding context. Each class hides
 * BindingContext with a write-only typed setter that stores the value in the base context and
 * raises a change notification. The ViewModel getter casts the value back, and gives null when the
 * context holds another type.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BraroVan.Pages.Base
{

    /// <summary>
    /// Use this type in the inheritence chain of pages if your page will have a ViewModel
    /// </summary>
    /// <typeparam name="TViewModel"></typeparam>
    public abstract class ModelBoundContentPage<TViewModel> : ContentPage
        where TViewModel : ViewModels.Base.BaseViewModel
    {
        public TViewModel ViewModel => base.BindingContext as TViewModel;
        public new TViewModel BindingContext
        {
            set
            {
                base.BindingContext = value;
                base.OnPropertyChanged(nameof(BindingContext));
            }
        }
    }

    /// <summary>
    /// Same pattern over GoBackContentPage, so back-button override settings come with a typed view
    /// model; ViewModel is protected here.
    /// </summary>
    public abstract class ModelBoundGoBackContentPage<TViewModel> : GoBackContentPage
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
