/*
 * A Xamarin.Forms list cell whose layout is defined in its paired XAML file.
 */
using Xamarin.Forms;
using ImageCircle.Forms.Plugin.Abstractions;

namespace BraroVan.DataTemplateSelector
{
    public partial class IncomingViewCell : ViewCell
    {
        public IncomingViewCell()
        {
            // Loads the XAML-declared views; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
