using Xamarin.Forms;

namespace BraroVan.Pages
{
    /// <summary>
    /// Shows the status of an astrology file sent with a reading. RootPage removes it from the
    /// stack together with OrderReadingDetailsPage.
    /// </summary>
    public class UploadAstrologyFileStatusPage : ContentPage
    {
        public UploadAstrologyFileStatusPage() : this("Your file is being uploaded.")
        {
        }

        public UploadAstrologyFileStatusPage(string statusMessage)
        {
            Title = "Upload Status";
            Content = new StackLayout
            {
                Padding = new Thickness(15),
                Children =
                {
                    new Label { Text = statusMessage, HorizontalOptions = LayoutOptions.Center }
                }
            };
        }
    }
}
