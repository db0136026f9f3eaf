namespace BraroVan.Menu
{
    /// <summary>
    /// One entry of the side menu.
    /// </summary>
    public class HomeMenuItem
    {
        public HomeMenuItem()
        {
        }
    }
}
