/*
 * Code-behind for a content page whose only work is loading its XAML layout.
 */
using Xamarin.Forms;

namespace Solvabex
{
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
