using System.Collections.Generic;
using System.Threading.Tasks;
using BraroVan.Models;

namespace BraroVan.Services
{
    /// <summary>
    /// Declares one mailbox read paged by a byte pagesize (at most 255 messages per call), with
    /// further arguments for mailbox, post request, fetch-new mode and admin access.
    /// </summary>
    public interface IDataServiceMailBox
    {
        Task<IEnumerable<MBMessage>> ReadMailBoxesByRecentMsgs(string userId, string mailBoxId, string postRequestId, byte pagesize, int rowsDone, bool fetchNew, long FetchNewFrom, bool IsByAdmin, string UserGuid);
    }
}
