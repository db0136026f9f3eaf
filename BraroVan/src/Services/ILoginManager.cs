namespace BraroVan.Services
{
    /// <summary>
    /// Interface ILoginManager
    /// </summary>
	public interface ILoginManager
	{
        /// <summary>
        /// Shows the main page.
        /// </summary>
		void ShowMainPage();
        /// <summary>
        /// Logouts this instance.
        /// </summary>
     	void Logout();
	}
}
