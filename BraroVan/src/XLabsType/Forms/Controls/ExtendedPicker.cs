using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    /// <summary>
    /// Picker over a list of objects (ItemsSource, SelectedItem) that shows each object's
    /// DisplayProperty, e.g. the DisplayName of a country.
    /// </summary>
    public class ExtendedPicker : Picker
    {
        public static readonly BindableProperty DisplayPropertyProperty =
            BindableProperty.Create(nameof(DisplayProperty), typeof(string), typeof(ExtendedPicker), null,
                propertyChanged: OnDisplayPropertyChanged);

        /// <summary>
        /// Name of the item property shown in the list; none shows each item's ToString().
        /// </summary>
        public string DisplayProperty
        {
            get { return (string)GetValue(DisplayPropertyProperty); }
            set { SetValue(DisplayPropertyProperty, value); }
        }

        static void OnDisplayPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (ExtendedPicker)bindable;
            var path = (string)newValue;
            picker.ItemDisplayBinding = string.IsNullOrEmpty(path) ? null : new Binding(path);
        }
    }
}
