using System;
using Android.Content;
using AndroidX.Work;
using TelveNex.Droid.Services.BackgroundService;

namespace TelveNex.Droid.Processes.KeepAlive
{
    /// <summary>
    /// The periodic work MainActivity.StartKeepAliveWorkManager enqueues: starts BgSignalService when it is not
    /// running, and tells the server that the app of this member ("UserId_MessengerId" input) is alive.
    /// </summary>
    public class KeepAliveWorkManager : Worker
    {
        public KeepAliveWorkManager(Context context, WorkerParameters workerParams)
            : base(context, workerParams)
        {
        }

        public override Result DoWork()
        {
            try
            {
                if (!BgSignalService.IsServiceCreated())
                {
                    var signalServiceIntent = new Intent(ApplicationContext, typeof(BgSignalService));
                    signalServiceIntent.PutExtra("customParam", "KeepAliveWorkManager");
                    ApplicationContext.StartService(signalServiceIntent);
                }

                string userIdMessengerId = InputData.GetString("UserId_MessengerId");
                string customParam = "KeepAliveWorkManager";
                if (!string.IsNullOrEmpty(userIdMessengerId))
                {
                    customParam = customParam + ":" + userIdMessengerId;
                }
                new BraroVan.BLL.clsBgSignalService().SendBgSignalDataToServer(customParam).GetAwaiter().GetResult();
                return Result.Success();
            }
            catch (Exception)
            {
                return Result.Retry();
            }
        }
    }
}
