namespace BraroVan.Models
{
    /// <summary>
    /// Whether a session becomes paid. The expert lists name a paid session several ways (Paid,
    /// Limited, Immediate) and the session's hiring rule reads Paid_StartsAfterFreeDurationIsOver:
    /// those names stand for the same value, a session whose paid time starts once its free time is over.
    /// </summary>
    public enum SessionPaidType
    {
        None,
        Paid_StartsAfterFreeDurationIsOver,
        Paid = Paid_StartsAfterFreeDurationIsOver,
        Free = 3,
        Limited = Paid_StartsAfterFreeDurationIsOver,
        Immediate = Paid_StartsAfterFreeDurationIsOver
    }
}
