// Stand-in for XFNavBarBackBtnClickOverride.CoolContentPage of the XFNavBarBackBtnClickOverride
// library (its own assembly, named by Page2.xaml; not in this tree). Page2 sets
// EnableBackButtonOverride in XAML and CustomBackButtonAction in code.
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace XFNavBarBackBtnClickOverride
{
    /// <summary>
    /// A ContentPage whose back button runs CustomBackButtonAction instead of popping the page,
    /// when EnableBackButtonOverride is true (the platform's back handling reads both).
    /// </summary>
    public class CoolContentPage : ContentPage
    {
        public static readonly BindableProperty EnableBackButtonOverrideProperty =
            BindableProperty.Create(nameof(EnableBackButtonOverride), typeof(bool), typeof(CoolContentPage), false);

        public bool EnableBackButtonOverride
        {
            get { return (bool)GetValue(EnableBackButtonOverrideProperty); }
            set { SetValue(EnableBackButtonOverrideProperty, value); }
        }

        /// <summary>
        /// What the back button does while EnableBackButtonOverride is true.
        /// </summary>
        public Func<Task> CustomBackButtonAction { get; set; }
    }
}
