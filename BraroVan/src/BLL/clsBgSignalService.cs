/*
 * Sends a background signal to the web API. It refreshes the app URLs, then posts the site id with
 * the caller's text carried in the ErrMsg field. Any failure is ignored.
 */
using System; 
using System.Threading.Tasks;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;

namespace BraroVan.BLL
{
    public class clsBgSignalService
    {
        public async Task SendBgSignalDataToServer(string customParam)
        {
            try
            {
                AppObject.SetAppUrls();
                DataService _DataService = new DataService();
                GenObj obj = new GenObj();
                obj.SiteId = AppObject.SiteId;
                obj.ErrMsg = customParam;
                await _DataService.InsertBgSignalData(obj);
            }catch(Exception) { }
        }
    }
}
