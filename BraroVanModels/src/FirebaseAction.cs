/*
 * Declares just None, which is 0 and the default value.
 */
namespace BraroVan.Models
{
    public enum FirebaseAction
    {
        None
    }
}
