// Stand-in for AndroidX.Work.Worker: a ListenableWorker whose work is the synchronous DoWork.
using Android.Content;

namespace AndroidX.Work
{
    public abstract class Worker : ListenableWorker
    {
        protected Worker(Context context, WorkerParameters workerParams)
            : base(context, workerParams)
        {
        }

        public abstract Result DoWork();

        public sealed override Result StartWork() => DoWork();
    }
}
