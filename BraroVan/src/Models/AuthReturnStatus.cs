namespace BraroVan.Models
{
    /// <summary>
    /// None is 0, so a Token whose answer never set the status does not read as Success.
    /// </summary>
    public enum AuthReturnStatus
    {
        None,
        Success
    }
}
