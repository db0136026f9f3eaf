namespace BraroVan.Models
{
    /// <summary>
    /// The server's answer to starting the direct phone-call process: ReturnStatus OK when the
    /// first leg (the call to the expert) was started.
    /// </summary>
    public class PhoneCallResponseObject : GenObj
    {
        public PhoneCallResponseObject() : base()
        {
        }
    }
}
