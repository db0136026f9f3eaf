/*
 * Two billing kinds, numbered from 0: ClientAccount 0, Service 1.
 */
namespace BraroVan.Models
{
    public enum BillingType
    {
        ClientAccount,
        Service
    }
}
