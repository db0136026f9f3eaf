namespace BraroVan.Models.Facebook
{
    /// <summary>
    /// The Facebook profile FacebookServices reads with a login's access token.
    /// </summary>
    public class FacebookProfile
    {
        public FacebookProfile()
        {
        }
    }
}
