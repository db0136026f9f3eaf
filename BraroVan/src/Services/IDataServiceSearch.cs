using System.Collections.Generic;
using System.Threading.Tasks;
using BraroVan.Models;

namespace BraroVan.Services
{
    /// <summary>
    /// Declares one search call: an obSearch query goes in and a sequence of obSearch results comes
    /// out.
    /// </summary>
    public interface IDataServiceSearch
    {
        Task<IEnumerable<obSearch>> GetSearchResult(obSearch obj);
    }
}
