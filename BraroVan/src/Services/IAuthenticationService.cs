/*
 * Declares authentication: a settable IsAuthenticated flag, async sign-in and logout returning
 * bool, token retrieval as a string or a Token, and a synchronous BypassAuthentication.
 */
using System.Threading.Tasks;
using BraroVan.Models;

namespace BraroVan.Services
{
    public interface IAuthenticationService
    {
        bool IsAuthenticated { get; set; }
        Task<bool> AuthenticateAsync();
        Task<bool> LogoutAsync();
        Task<string> GetTokenAsync();
        Task<Token> AuthenticateAsyncNew(string userid, string password, string accesstoken, string accesstokenid);
        Task<Token> GenerateAccessTokenAsync(Token accesstoken);
        void BypassAuthentication();
    }
}
