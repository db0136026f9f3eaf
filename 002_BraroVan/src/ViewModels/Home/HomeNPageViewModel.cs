namespace BraroVan.ViewModels.Home
{
    /// <summary>
    /// The name HomeNPage.4 gives the home dashboard's view model: it is HomeNViewModel.
    /// </summary>
    public class HomeNPageViewModel : HomeNViewModel
    {
        public HomeNPageViewModel() : base()
        {
        }
    }
}
