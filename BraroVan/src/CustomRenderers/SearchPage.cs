using System.Windows.Input;
using Xamarin.Forms;

namespace BraroVan.CustomRenderers
{
    /// <summary>
    /// A page whose platform renderer puts a search box in the toolbar: the box shows
    /// SearchPlaceHolderText, copies what is typed to SearchText and runs SearchCommand on submit.
    /// </summary>
    public class SearchPage : ContentPage
    {
        public static readonly BindableProperty SearchPlaceHolderTextProperty = BindableProperty.Create(nameof(SearchPlaceHolderText), typeof(string), typeof(SearchPage), string.Empty);

        public string SearchPlaceHolderText
        {
            get { return (string)GetValue(SearchPlaceHolderTextProperty); }
            set { SetValue(SearchPlaceHolderTextProperty, value); }
        }

        public static readonly BindableProperty SearchTextProperty = BindableProperty.Create(nameof(SearchText), typeof(string), typeof(SearchPage), string.Empty);

        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchPage), null);

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(SearchCommandProperty); }
            set { SetValue(SearchCommandProperty, value); }
        }

        /// <summary>
        /// Runs the search for the given text; pages override it to search through their view model.
        /// </summary>
        public virtual void ExecuteSearchCommand(object obj)
        {
            if (SearchCommand != null && SearchCommand.CanExecute(obj))
            {
                SearchCommand.Execute(obj);
            }
        }
    }
}
