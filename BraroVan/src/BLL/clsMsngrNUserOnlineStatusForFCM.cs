/*
 * Runs messenger registration first and the Firebase token step second, skipping both while a run
 * is in progress or after one has finished. Both markers live on AppObject.AppInfoByTimer. The
 * finally block resets the processing flag even when a step throws, and the exception still
 * reaches the caller.
 */
using Newtonsoft.Json;
using BraroVan.AppModels;
using BraroVan.Models;
using BraroVan.Services;
using BraroVan.Statics;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BraroVan.BLL
{
    public class clsMsngrNUserOnlineStatusForFCM
    {
        DataService _DataService;

        string webapiurl = AppObject.appUrl.webApiUrl;

        bool IsBusy;


        public clsMsngrNUserOnlineStatusForFCM()
        {
            _DataService = new DataService();
        }


        public async Task ManageMsngrNUserOnlineStatusForFCM()
        {
            if (AppObject.AppInfoByTimer.IsMsngrNUserOnlineStatusForFCMProcessing) {
                return;
            }
            if(AppObject.AppInfoByTimer.IsMsngrNUserOnlineStatusForFCMProcessed) {
                return;
            }

            try
            {
                AppObject.AppInfoByTimer.IsMsngrNUserOnlineStatusForFCMProcessing = true;
                await new clsMessengerInfo().AddMsngrNDeviceInfo();
                await new clsFirebase().GenerateFirebaseTokenIfReqdToGenerateOnLoad();
                // Processed copies the registration result, so if AddMsngrNDeviceInfo did not
                // complete, the next call runs both steps again.
                AppObject.AppInfoByTimer.IsMsngrNUserOnlineStatusForFCMProcessed = AppObject.IsAddedMsngrNDeviceInfoInLDB;
            }
            finally
            {
                AppObject.AppInfoByTimer.IsMsngrNUserOnlineStatusForFCMProcessing = false;
            }
        }
    }
}
