using System.Collections.Generic;
using System.Threading.Tasks;
using BraroVan.Models;

namespace BraroVan.Services
{
    /// <summary>
    /// The mailbox's thread list on the web API, with the wire convention of DataService (POST
    /// {base}api/ReadMailBoxesByRecentMsgs, an object of the parameter names as the body).
    /// </summary>
    public class DataServiceMailBox : IDataServiceMailBox
    {
        public Task<IEnumerable<MBMessage>> ReadMailBoxesByRecentMsgs(string userId, string mailBoxId, string postRequestId, byte pagesize, int rowsDone, bool fetchNew, long FetchNewFrom, bool IsByAdmin, string UserGuid)
            => WebApiClient.PostAsync<IEnumerable<MBMessage>>(new { userId, mailBoxId, postRequestId, pagesize, rowsDone, fetchNew, FetchNewFrom, IsByAdmin, UserGuid });
    }
}
