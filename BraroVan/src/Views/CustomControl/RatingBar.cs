/*
 * Builds five tappable star images once in the constructor and keeps them in an array. The size
 * properties, both image names and SelectedStarValue all share one change handler, which redraws
 * every star from the current values. A tap writes the star's number into SelectedStarValue, which
 * is coerced to 0–5 and bound two-way, so a bound view model receives it. The tap then runs
 * Command with that number if the command allows it.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BraroVan.Views.CustomControl
{
    /// <summary>
    /// Five stars in a row (RatingBarPage). Tapping star n fills stars 1 to n with FillStarImage,
    /// leaves the rest EmptyStarImage, sets SelectedStarValue to n and runs Command with n.
    /// </summary>
    public class RatingBar : ContentView
    {
        const int StarCount = 5;

        public static readonly BindableProperty ImageWidthProperty =
            BindableProperty.Create(nameof(ImageWidth), typeof(double), typeof(RatingBar), 30d, propertyChanged: OnLookChanged);

        public static readonly BindableProperty ImageHeightProperty =
            BindableProperty.Create(nameof(ImageHeight), typeof(double), typeof(RatingBar), 30d, propertyChanged: OnLookChanged);

        public static readonly BindableProperty FillStarImageProperty =
            BindableProperty.Create(nameof(FillStarImage), typeof(string), typeof(RatingBar), null, propertyChanged: OnLookChanged);

        public static readonly BindableProperty EmptyStarImageProperty =
            BindableProperty.Create(nameof(EmptyStarImage), typeof(string), typeof(RatingBar), null, propertyChanged: OnLookChanged);

        /// <summary>
        /// Out-of-range values are clamped: 7 becomes 5 and -1 becomes 0. TwoWay pushes taps back
        /// to the bound source.
        /// </summary>
        public static readonly BindableProperty SelectedStarValueProperty =
            BindableProperty.Create(nameof(SelectedStarValue), typeof(int), typeof(RatingBar), 0, BindingMode.TwoWay,
                coerceValue: (bindable, value) => System.Math.Max(0, System.Math.Min(StarCount, (int)value)),
                propertyChanged: OnLookChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RatingBar), null);

        /// <summary>
        /// Kept so that UpdateStars can restyle the existing images instead of rebuilding the row.
        /// </summary>
        readonly Image[] stars = new Image[StarCount];

        public RatingBar()
        {
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };
            for (var index = 0; index < StarCount; index++)
            {
                // A per-iteration copy is needed because every lambda would otherwise capture the
                // one shared loop variable and report 5 for every star.
                var starValue = index + 1;
                var star = new Image { Aspect = Aspect.AspectFit };
                var tap = new TapGestureRecognizer();
                // Each tap handler calls OnStarTapped with its own star number, from 1 to 5.
                tap.Tapped += (sender, e) => OnStarTapped(starValue);
                star.GestureRecognizers.Add(tap);
                stars[index] = star;
                row.Children.Add(star);
            }
            Content = row;
            // Default property values do not raise propertyChanged, so the first draw is done
            // here.
            UpdateStars();
        }

        public double ImageWidth
        {
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        /// <summary>
        /// Image name of a chosen star.
        /// </summary>
        public string FillStarImage
        {
            get { return (string)GetValue(FillStarImageProperty); }
            set { SetValue(FillStarImageProperty, value); }
        }

        /// <summary>
        /// Image name of a star not chosen.
        /// </summary>
        public string EmptyStarImage
        {
            get { return (string)GetValue(EmptyStarImageProperty); }
            set { SetValue(EmptyStarImageProperty, value); }
        }

        /// <summary>
        /// The number of stars given, 0 to 5.
        /// </summary>
        public int SelectedStarValue
        {
            get { return (int)GetValue(SelectedStarValueProperty); }
            set { SetValue(SelectedStarValueProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        void OnStarTapped(int starValue)
        {
            // If the same star is tapped again, the value does not change and no redraw happens,
            // but the command below still runs.
            SelectedStarValue = starValue;
            // The star number is passed to both CanExecute and Execute, so the command can reject
            // a value.
            if (Command != null && Command.CanExecute(starValue))
            {
                Command.Execute(starValue);
            }
        }

        static void OnLookChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RatingBar)bindable).UpdateStars();
        }

        void UpdateStars()
        {
            for (var index = 0; index < StarCount; index++)
            {
                // Star n is filled when n is at most the rating. Example: a value of 3 fills
                // indexes 0–2 and leaves indexes 3 and 4 empty.
                var image = index < SelectedStarValue ? FillStarImage : EmptyStarImage;
                // A null or empty image name leaves that star without an image.
                stars[index].Source = string.IsNullOrEmpty(image) ? null : ImageSource.FromFile(image);
                // Sizes are reapplied on every redraw, so a change to either dimension reaches all
                // five stars.
                stars[index].WidthRequest = ImageWidth;
                stars[index].HeightRequest = ImageHeight;
            }
        }
    }
}
