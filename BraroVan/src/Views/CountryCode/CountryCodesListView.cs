/*
 * Builds the list rows in code. Each row holds a horizontal country line (flag, name, calling
 * code) and a one-unit grey line. The IsRealItem binding, once direct and once inverted, shows
 * exactly one of the two. A data trigger on IsSelected makes the chosen country's name bold.
 */
using BraroVan.Converters;
using Xamarin.Forms;

namespace BraroVan.Views.CountryCode
{
    /// <summary>
    /// The country list of CountryCodesListPage, bound to CountryCodesListViewModel.ListCountry
    /// (obCountry rows): flag, name and calling code, the selected country in bold. A row that is
    /// not a real country (IsRealItem false, the "DUMMY" entry) is the line between the first
    /// countries and the full list. The page handles ItemTapped.
    /// </summary>
    public class CountryCodesListView : NonPersistentSelectedItemListView
    {
        public CountryCodesListView()
        {
            // Uneven rows are needed because a divider row is one unit high while a country row is
            // much taller.
            HasUnevenRows = true;
            SeparatorVisibility = SeparatorVisibility.None;
            // The factory form of DataTemplate builds a separate cell, with its own bindings, for
            // each row.
            ItemTemplate = new DataTemplate(CreateCountryViewCell);
        }

        static object CreateCountryViewCell()
        {
            var flag = new Image
            {
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            // ImageWidthExt holds an image file name, and the converter turns it into an
            // ImageSource.
            flag.SetBinding(Image.SourceProperty, new Binding("ImageNameWExt", converter: new ImgNameToImageSourceConverter()));

            var name = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#333333"),
                VerticalOptions = LayoutOptions.Center
            };
            name.SetBinding(Label.TextProperty, "Name");
            // The bold setter applies only while IsSelected is true; clearing it restores normal
            // weight.
            name.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsSelected"),
                Value = true,
                Setters = { new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold } }
            });

            var code = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.FromHex("#333333"),
                VerticalOptions = LayoutOptions.Center
            };
            code.SetBinding(Label.TextProperty, "Code");

            var country = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(15, 10, 15, 10),
                Spacing = 10,
                Children = { flag, name, code }
            };
            // Country content is shown only for real items.
            country.SetBinding(IsVisibleProperty, "IsRealItem");

            var divider = new BoxView
            {
                Color = Color.FromHex("#CCCCCC"),
                HeightRequest = 1
            };
            // The same flag is inverted, so the divider appears only on a row that is not a real
            // country.
            divider.SetBinding(IsVisibleProperty, new Binding("IsRealItem", converter: new InverseBooleanConverter()));

            // Spacing 0 leaves no gap between the country line and the divider.
            return new ViewCell
            {
                View = new StackLayout
                {
                    Spacing = 0,
                    Children = { country, divider }
                }
            };
        }
    }
}
