using System;
namespace BraroVan.Services
{
    /// <summary>
    /// Declares login with a callback that receives the user or an exception, and logout.
    /// </summary>
    public interface IFacebookService
    {
        void Login(Action<BraroVan.Models.Facebook.FacebookUser, Exception> OnLoginCompleted);
        void Logout();
    }
}
