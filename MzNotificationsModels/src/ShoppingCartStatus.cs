/*
 * Cart state with two values: None (0, the default) and ItemsExistInCart (1).
 */
namespace MzNotificationsModels
{
    public enum ShoppingCartStatus
    {
        None,
        ItemsExistInCart

    }
}
