namespace BraroVan.Helpers
{
    /// <summary>
    /// Which icons the page bar shows: the back button, the menu (hamburger) icon and the
    /// on-page menu bar.
    /// </summary>
    public class MainViewIconVisibility
    {
        public MainViewIconVisibility()
        {
        }

        public bool IsBackButtonVisible { get; set; }

        public bool IsMenuIconVisible { get; set; }

        public bool IsOnPageMenuBarVisible { get; set; }
    }
}
