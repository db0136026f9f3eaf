using BraroVan.ViewModels;
using Xamarin.Forms;

namespace BraroVan.Pages
{
    public partial class MenuPage : ContentPage
    {
    }
}
