using BraroVan.Converters;
using BraroVan.Models;
using BraroVan.Statics;
using Xamarin.Forms;

namespace BraroVan.DataTemplateSelector
{
    /// <summary>
    /// Row of a chat message (ChatPage, ChatTranscriptPage): a message from the other person gets
    /// IncomingViewCell (their picture and a white bubble on the left), one of the user's own a
    /// bubble on the right. As in ChatTranscriptViewModel, a message is the other person's when
    /// its FromUserId is not the signed-in member's Id.
    /// </summary>
    public class MyDataTemplateSelector : Xamarin.Forms.DataTemplateSelector
    {
        readonly DataTemplate incomingDataTemplate = new DataTemplate(typeof(IncomingViewCell));
        readonly DataTemplate outgoingDataTemplate = new DataTemplate(CreateOutgoingViewCell);

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var chatMsg = item as ChatMsg;
            if (chatMsg != null && AppObject.member != null && chatMsg.FromUserId == AppObject.member.Id)
            {
                return outgoingDataTemplate;
            }
            return incomingDataTemplate;
        }

        /// <summary>
        /// The user's own message: the text and its time in a tinted bubble on the right.
        /// </summary>
        static object CreateOutgoingViewCell()
        {
            var message = new Label
            {
                TextColor = Color.Black
            };
            if (Application.Current?.Resources.TryGetValue("LabelMedium", out var labelStyle) == true)
            {
                message.Style = labelStyle as Style;
            }
            message.SetBinding(Label.TextProperty, "Message");

            var time = new Label
            {
                FontSize = 11,
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = Color.Black
            };
            time.SetBinding(Label.TextProperty, new Binding("CreatedOn", stringFormat: "{0:hh:mm tt}"));
            time.SetBinding(VisualElement.IsVisibleProperty, new Binding("CreatedOn", converter: new DateToIsVisibleConverter()));

            var bubble = new Frame
            {
                BackgroundColor = Color.FromHex("#E9DDEB"),
                BorderColor = Color.Transparent,
                CornerRadius = 15,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.End,
                Padding = new Thickness(12, 6, 12, 6),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 0,
                    Children = { message, time }
                }
            };

            var row = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(6, 6, 10, 6)
            };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            Grid.SetColumn(bubble, 1);
            row.Children.Add(bubble);

            return new ViewCell { View = row };
        }
    }
}
