/*
 * Declares async fetching and dropping of a token string for a given authority.
 */
using System.Threading.Tasks;

namespace BraroVan.Services
{
    public interface IAuthenticator
    {
        Task<string> FetchToken(string authority);
        Task<bool> DeAuthenticate(string authority);
    }
}
