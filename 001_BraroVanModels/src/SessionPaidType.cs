namespace BraroVan.Models
{
    public enum SessionPaidType
    {
        None,
        Paid_StartsAfterFreeDurationIsOver,
        Paid,
        Free,
        Limited,
        Immediate
    }
}
