/*
 * Single member PostRequest, value 0, which is also the default.
 */
namespace BraroVan.Models
{
    public enum ReadingDetailsRefIdType
    {
        PostRequest
    }
}
