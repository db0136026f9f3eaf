/*
 * Declares only None, valued 0, which is also the default.
 */
namespace BraroVan.Models
{
    public enum ConnectedViaSignal
    {
        None
    }
}
