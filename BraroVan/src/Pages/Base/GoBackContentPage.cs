using Xamarin.Forms;

namespace BraroVan.Pages.Base
{
    /// <summary>
    /// pages that have back button functionality event overriden as a parameter or occurs automatically by setting custom action
    /// </summary>
    public abstract class GoBackContentPage : ContentPage
    {        
        public System.Action CustomBackButtonAction { get; set; }

        public static readonly BindableProperty EnableBackButtonOverrideProperty = BindableProperty.Create(nameof(EnableBackButtonOverride), typeof(bool), typeof(GoBackContentPage), false, BindingMode.TwoWay);
        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }
    }
}
