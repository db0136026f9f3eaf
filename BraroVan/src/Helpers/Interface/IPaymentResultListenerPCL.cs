/*
 * Payment listener that, once started, raises OnPaymentResponseFromPG with the resulting order.
 */
using System;

namespace BraroVan.Helpers.Interface
{
    public interface IPaymentResultListenerPCL
    {
        void start();
        event EventHandler<Models.obOrder> OnPaymentResponseFromPG;
    }
}
