using System.Threading.Tasks;
using BraroVan.Models.Facebook;

namespace BraroVan.Services.Facebook
{
    /// <summary>
    /// Sign-in service stand-in: this build has no Facebook sign-in, so no access token is ever
    /// valid here and every profile request answers "not signed in" (a null profile).
    /// </summary>
    public class FacebookServices
    {
        public FacebookServices()
        {
        }

        public Task<FacebookProfile> GetFacebookProfileAsync(string accessToken) => Task.FromResult<FacebookProfile>(null);
    }
}
