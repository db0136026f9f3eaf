/*
 * Builds the rows of the mail thread list in code. The constructor hands CreateThreadViewCell to a
 * DataTemplate, and the list calls it for each cell it creates. Each call makes new views, so no
 * view is shared between rows. Every bound view reads its value by property name from the row's
 * binding context.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace BraroVan.Views.MailBox
{
    /// <summary>
    /// The thread list of MessagesPage, bound to MessagesViewModel.MBMessages (MBMessage rows):
    /// the other person's picture and name, the subject and the last message, and its date. A
    /// thread the user has not read (ReadStatusByMe "0") shows its name in bold. The page handles
    /// ItemTapped, ItemAppearing (loading older threads) and ScrollTo.
    /// </summary>
    public class MailBoxThreadsViewN : NonPersistentSelectedItemListView
    {
        public MailBoxThreadsViewN()
        {
            // Lets each row take the height of its content, so the three stacked labels and the
            // padding are not clipped to a fixed row height.
            HasUnevenRows = true;
            ItemTemplate = new DataTemplate(CreateThreadViewCell);
        }

        static object CreateThreadViewCell()
        {
            var picture = new CircleImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 40
            };
            // Bindings are resolved by name at run time, so a misspelt path leaves the picture
            // empty rather than failing.
            picture.SetBinding(Image.SourceProperty, "ThumbnailImageUrl");

            var name = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.FromHex("#333333")
            };
            name.SetBinding(Label.TextProperty, "OtherPersonScreenName");
            // Bold applies only while ReadStatusByMe equals "0". The trigger undoes its setter
            // when the value changes to anything else, which restores the normal weight.
            name.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("ReadStatusByMe"),
                Value = "0",
                Setters = { new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold } }
            });

            var subject = new Label
            {
                FontSize = 13,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.FromHex("#333333")
            };
            subject.SetBinding(Label.TextProperty, "Subject");

            var message = new Label
            {
                FontSize = 13,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                TextColor = Color.Gray
            };
            message.SetBinding(Label.TextProperty, "Message");

            var date = new Label
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.Gray,
                VerticalOptions = LayoutOptions.Start
            };
            date.SetBinding(Label.TextProperty, "PostTimeDateOnly");

            var row = new Grid
            {
                ColumnSpacing = 10,
                Padding = new Thickness(15, 10, 15, 10)
            };
            // The picture and date columns size to their content, and the star column takes the
            // rest. Long text therefore truncates instead of pushing the date off the row.
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var texts = new StackLayout
            {
                Spacing = 2,
                Children = { name, subject, message }
            };
            // The arguments are column, then row, so all three views share row 0.
            row.Children.Add(picture, 0, 0);
            row.Children.Add(texts, 1, 0);
            row.Children.Add(date, 2, 0);

            // The 1-unit BoxView under each row draws its divider, and Spacing 0 keeps the divider
            // flush against the row.
            return new ViewCell
            {
                View = new StackLayout
                {
                    Spacing = 0,
                    Children = { row, new BoxView { Color = Color.FromHex("#EEEEEE"), HeightRequest = 1 } }
                }
            };
        }
    }
}
