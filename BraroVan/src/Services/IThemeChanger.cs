/*
 * Declares a single call that switches the theme to one named by a string.
 */
namespace BraroVan.Services
{
    public interface IThemeChanger
    {
        void ApplyTheme(string newTheme);
    }
}
