/*
 * Twelve kinds numbered 0 to 11; PostRequest differs from PostRequestId, ExpertProfile from
 * ExpertProfileId.
 */
namespace BraroVan.Models
{
    public enum ShoppingCartRefIdType
    {
        None,
        PostRequestId,
        NA_0,
        C2C,
        ExpertProfileId,
        PostRequest,
        Shopping,
        TarotReading_Request,
        PoolPostRequest,
        ExpertProfile,
        Expert,
        NA
    }
}
