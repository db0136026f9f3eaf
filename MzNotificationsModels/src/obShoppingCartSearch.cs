/*
 * Cart search filter by status, with LookAboveCartId starting at 0.
 */
using System;

namespace MzNotificationsModels
{
    public class obShoppingCartSearch
    {
        public obShoppingCartSearch()
        {
            this.ShoppingCartStatus = ShoppingCartStatus.None;
        }

        public ShoppingCartStatus ShoppingCartStatus {get; set;}

        public Int64 LookAboveCartId {get; set;}
    }
}
