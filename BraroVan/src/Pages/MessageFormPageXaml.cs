/*
 * Declares a bindable bool property on MessageFormPage that defaults to false, and a non-generic
 * base that closes ModelBoundContentPage over MessageFormViewModel for the page's partial
 * declaration.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using BraroVan.Models;
using BraroVan.Pages.Base;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace BraroVan.Pages {
    public partial class MessageFormPage : MessageFormPageXaml {
        
        public static readonly BindableProperty EnableBackButtonOverrideProperty =
            BindableProperty.Create("EnableBackButtonOverride", typeof(bool), typeof(MessageFormPage), false);
    }
    public abstract class MessageFormPageXaml : ModelBoundContentPage<ViewModels.MessageFormViewModel> { }
}
