using System;
using BraroVan.Models.Facebook;
using BraroVan.Services;

[assembly: Xamarin.Forms.Dependency(typeof(TelveNex.Droid.Services.FacebookLoginService))]
namespace TelveNex.Droid.Services
{
    /// <summary>
    /// Sign-in service stand-in (IFacebookService): this build has no Facebook SDK, so nobody is ever signed in;
    /// Login answers "not signed in" through its callback's exception and Logout has nothing to end.
    /// </summary>
    public class FacebookLoginService : IFacebookService
    {
        public void Login(Action<FacebookUser, Exception> OnLoginCompleted)
        {
            OnLoginCompleted?.Invoke(null, new InvalidOperationException("Not signed in: Facebook sign-in is not available in this app."));
        }

        public void Logout()
        {
        }
    }
}
