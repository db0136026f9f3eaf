/*
 * Tells the server that a cloud messaging notification reached the app, attaching the messenger
 * and member ids found in memory or in the local database.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BraroVan.Statics;
using BraroVan.Models;
using BraroVan.Pages;

namespace BraroVan.BLL
{
    public class clsCMNotification
    {
        private Services.DataService _DataService;
        private bool IsBusy;

        public clsCMNotification()
        {
            _DataService = new Services.DataService();
        }
        /// <summary>
        /// Fills obj with the messenger and member ids, using 0 when an id is unknown, and returns
        /// the service's result. Any exception returns errObj, whose status is
        /// ReturnStatus.Exception.
        /// </summary>
        public async Task<GenObj> UpdateCMNotificationReceivedByApp(obCMNotification obj)
        {
            GenObj errObj = new GenObj(); errObj.ReturnStatus = ReturnStatus.Exception;
            try
            {
                long MsngrId = 0; long UserId = 0; UserOnlineStatusUpdateType _updateType = UserOnlineStatusUpdateType.CMNotifRchdAppFlow;

                clsMessengerInfo clsMsngr = new clsMessengerInfo(); string lstr_MessengerId = await clsMsngr.GetMessengerIdFromMemoryOrLDB();
                // The numeric part before the first '-' becomes the messenger id; "42-abc" gives
                // 42. An id without '-' leaves MsngrId at 0.
                if (lstr_MessengerId != null & lstr_MessengerId != "" && lstr_MessengerId.Contains("-"))
                { MsngrId = Convert.ToInt64(lstr_MessengerId.Split(new[] { '-' })[0]); }

                clsMember clsMem = new clsMember(); UserId = await clsMem.GetMemberIdFromMemoryOrLDB();

                obj.UserIdByApp = UserId; obj.MsngrIdByApp = MsngrId; return await _DataService.UpdateCMRchdStatusByAppAndUserOnlineStatusByCM(obj);
            }
            catch (Exception) { return errObj; }
        }
    }
}
