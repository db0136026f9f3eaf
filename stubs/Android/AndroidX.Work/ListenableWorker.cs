// Stand-in for AndroidX.Work.ListenableWorker: the base of a class WorkManager runs. WorkManager makes one per run
// with the (Context, WorkerParameters) constructor and calls StartWork on a background thread. (AndroidX's StartWork
// hands back a future; with no Java futures here it answers the result directly.)
using System;
using System.Collections.Generic;
using Android.Content;

namespace AndroidX.Work
{
    public abstract class ListenableWorker : Java.Lang.Object
    {
        readonly WorkerParameters workerParams;

        protected ListenableWorker(Context appContext, WorkerParameters workerParams)
        {
            ApplicationContext = appContext;
            this.workerParams = workerParams;
        }

        public Context ApplicationContext { get; }

        public Guid Id => workerParams.Id;

        public Data InputData => workerParams.InputData;

        public ICollection<string> Tags => workerParams.Tags;

        public int RunAttemptCount => workerParams.RunAttemptCount;

        public abstract Result StartWork();

        public virtual void OnStopped()
        {
        }

        public abstract class Result : Java.Lang.Object
        {
            public static Result Success() => new Outcome("Success");

            public static Result Failure() => new Outcome("Failure");

            public static Result Retry() => new Outcome("Retry");

            sealed class Outcome : Result
            {
                readonly string name;

                public Outcome(string name)
                {
                    this.name = name;
                }

                public override string ToString() => name;
            }
        }
    }
}
