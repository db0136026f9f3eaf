/*
 * Declares the two-way bindable property behind EnableBackButtonOverride, defaulting to false.
 * Also gives the partial page a non-generic abstract base class bound to
 * MessageFormComboViewModel.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using BraroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace BraroVan.Pages
{
    public partial class MessageFormComboPage : MessageFormComboPageXaml
    {
        #region Members and Override functions

        public static readonly BindableProperty EnableBackButtonOverrideProperty =
       BindableProperty.Create<MessageFormPage, bool>(page => page.EnableBackButtonOverride, false, BindingMode.TwoWay);

        #endregion
    }

    public abstract class MessageFormComboPageXaml : Base.ModelBoundContentPage<MessageFormComboViewModel>
    {
        protected MessageFormComboPageXaml()
        {
        }
    }
}
