/*
 * Names two expert profile menu choices: Profile (0) and Readings (1).
 */
namespace BraroVan.ViewModels
{
    public enum ExpertProfileMenuType { Profile, Readings }
}
