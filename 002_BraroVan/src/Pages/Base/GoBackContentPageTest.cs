using System;
using WARP.Helper;
using WARP.Helper.UI;
using WARP.Managers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Markup;
using BraroVan.Pages.Home;

namespace BraroVan.Pages.Base
{
    /// <summary>
    /// pages that have back button functionality event overriden as a parameter or occurs automatically by setting custom action
    /// </summary>
    public abstract class GoBackContentPageTest<TViewModel> : ContentPage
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
