/*
 * Declares an async lookup of a named config value; readFromSensitiveConfig defaults to false.
 */
using System.Threading.Tasks;

namespace BraroVan.Services
{
    public interface IConfigFetcher
    {
        Task<string> GetAsync(string configElementName, bool readFromSensitiveConfig = false);
    }
}
