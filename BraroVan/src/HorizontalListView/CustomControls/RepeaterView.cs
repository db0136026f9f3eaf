/*
 * Fills a Grid with one view per item, rebuilding every row and column each time the items,
 * template or column count changes. The view subscribes to an observable source and unsubscribes
 * when the source is replaced. Each rebuild places items left to right and then row by row, and
 * raises ItemCreated for each view it places.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace HorizontalListView.CustomControls
{
    /// <summary>
    /// Lays out one view per item of ItemsSource, made from ItemTemplate, row by row in NoOfColumns
    /// equal columns (the home page's category and communication-mode tiles, the pay modes).
    /// The layout follows the source when it is an observable collection.
    /// </summary>
    public class RepeaterView : Grid
    {
        /// <summary>
        /// Setting a new source moves the collection subscription to that source and then rebuilds
        /// the grid.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null,
                propertyChanged: OnItemsSourceChanged);

        /// <summary>
        /// A DataTemplateSelector here is asked for a template once for each item.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

        /// <summary>
        /// Text, as the pages set it ("3"); anything that is not a number above zero means one column.
        /// </summary>
        public static readonly BindableProperty NoOfColumnsProperty =
            BindableProperty.Create(nameof(NoOfColumns), typeof(string), typeof(RepeaterView), "1",
                propertyChanged: (bindable, oldValue, newValue) => ((RepeaterView)bindable).Populate());

        /// <summary>
        /// Raised after each view is added to the grid, with the view and its item, so a page can
        /// change individual tiles.
        /// </summary>
        public event RepeaterViewItemAddedEventHandler ItemCreated;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public string NoOfColumns
        {
            get { return (string)GetValue(NoOfColumnsProperty); }
            set { SetValue(NoOfColumnsProperty, value); }
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var repeater = (RepeaterView)bindable;
            // Detaching from the old collection stops it from rebuilding this view and from
            // keeping a reference to it through the event.
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= repeater.OnCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += repeater.OnCollectionChanged;
            }
            repeater.Populate();
        }

        /// <summary>
        /// Any change, whether an add, a remove or a reset, rebuilds the whole grid instead of
        /// patching it.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        void Populate()
        {
            // Everything is cleared first, so a null source or template leaves an empty grid
            // rather than stale tiles.
            Children.Clear();
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }

            int columns;
            // For example, "3" gives 3 columns, while "0", "-2", "abc" or null all fall back to 1.
            if (!int.TryParse(NoOfColumns, out columns) || columns < 1)
            {
                columns = 1;
            }
            for (var column = 0; column < columns; column++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            // index counts only the views that are placed, so a skipped item leaves no gap in the
            // grid.
            var index = 0;
            foreach (var item in ItemsSource)
            {
                var view = CreateView(item);
                if (view == null)
                {
                    continue;
                }
                // A new auto-height row starts at index 0, 3, 6 and so on for 3 columns; index 4
                // then goes to column 1 of row 1.
                if (index % columns == 0)
                {
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                Children.Add(view, index % columns, index / columns);
                ItemCreated?.Invoke(this, new RepeaterViewItemAddedEventArgs(view, item));
                index++;
            }
        }

        View CreateView(object item)
        {
            var template = ItemTemplate is Xamarin.Forms.DataTemplateSelector selector
                ? selector.SelectTemplate(item, this)
                : ItemTemplate;
            var content = template.CreateContent();
            // Content that is a View is used as it is, and a ViewCell gives up its inner View;
            // anything else gives null, and the item is skipped.
            var view = content as View ?? (content as ViewCell)?.View;
            if (view != null)
            {
                // The item becomes the binding context, so the bindings in the template resolve
                // against it.
                view.BindingContext = item;
            }
            return view;
        }
    }
}
