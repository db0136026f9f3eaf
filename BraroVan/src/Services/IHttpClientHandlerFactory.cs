using System.Net.Http;

namespace BraroVan.Services
{
    /// <summary>
    /// Declares a single call that supplies an HttpClientHandler for building an HttpClient.
    /// </summary>
    public interface IHttpClientHandlerFactory
    {
        HttpClientHandler GetHttpClientHandler();
    }
}
