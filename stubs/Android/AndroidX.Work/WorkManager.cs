// Stand-in for AndroidX.Work.WorkManager: runs enqueued work. A periodic request's worker runs at once and then
// every interval, through a timer, on a background thread (its constraints are always met here) until the work is
// cancelled.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;

namespace AndroidX.Work
{
    public sealed class WorkManager : Java.Lang.Object
    {
        static readonly WorkManager instance = new WorkManager();
        readonly Dictionary<WorkRequest, Timer> scheduled = new Dictionary<WorkRequest, Timer>();

        WorkManager()
        {
        }

        public static WorkManager GetInstance(Context context) => instance;

        public void Enqueue(WorkRequest workRequest)
        {
            var periodic = workRequest as PeriodicWorkRequest;
            lock (scheduled)
            {
                var timer = new Timer(_ => Run(workRequest));
                scheduled[workRequest] = timer;
                timer.Change(TimeSpan.Zero, periodic?.RepeatInterval ?? Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// A worker already running is left to finish and gets no OnStopped, unlike WorkManager,
        /// which stops it.
        /// </summary>
        public void CancelAllWork()
        {
            lock (scheduled)
            {
                foreach (var timer in scheduled.Values)
                    timer.Dispose();
                scheduled.Clear();
            }
        }

        void Run(WorkRequest request)
        {
            lock (scheduled)
                if (!scheduled.ContainsKey(request))
                    return;
            try
            {
                var worker = (ListenableWorker)Activator.CreateInstance(request.WorkerClass, Android.App.Application.Context,
                    new WorkerParameters(request, 0));
                // Its result is ignored: a Retry is not run again with backoff as WorkManager
                // does.
                worker.StartWork();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[work] " + request.WorkerClass.Name + " failed: " + e.Message);
            }
            if (!(request is PeriodicWorkRequest))
                lock (scheduled)
                    if (scheduled.TryGetValue(request, out var timer))
                    {
                        timer.Dispose();
                        scheduled.Remove(request);
                    }
        }
    }
}
