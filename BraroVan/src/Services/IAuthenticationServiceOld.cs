/*
 * Declares authentication like IAuthenticationService, except that AuthenticateAsyncNew returns
 * only a bool and a Token is fetched by email through GetAccessToken.
 */
using System.Threading.Tasks;
using BraroVan.Models;

namespace BraroVan.Services
{
    public interface IAuthenticationServiceOld
    {
        bool IsAuthenticated { get; set; }
        Task<bool> AuthenticateAsync();
        Task<bool> LogoutAsync();
        Task<string> GetTokenAsync();
        Task<bool> AuthenticateAsyncNew(string userid, string password, string accesstoken, string accesstokenid);
        Task<Token> GetAccessToken(string email);
        void BypassAuthentication();
    }
}
