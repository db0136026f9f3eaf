using System.Collections.Generic;
using System.Threading.Tasks;
using BraroVan.Models;

namespace BraroVan.Services
{
    /// <summary>
    /// Search on the web API, with the wire convention of DataService (POST
    /// {base}api/GetSearchResult, the obSearch as the body, an array of obSearch back).
    /// </summary>
    public class DataServiceSearch : IDataServiceSearch
    {
        public DataServiceSearch()
        {
        }

        public Task<IEnumerable<obSearch>> GetSearchResult(obSearch obj) => WebApiClient.PostAsync<IEnumerable<obSearch>>(obj);
    }
}
