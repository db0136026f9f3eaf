using System;
using Android.Content;
using AndroidX.Work;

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
                ProcessMainClass.launchSignalService(ApplicationContext, "KeepAliveWorkManager");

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
