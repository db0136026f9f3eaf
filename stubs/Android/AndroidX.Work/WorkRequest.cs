// Stand-in for AndroidX.Work.WorkRequest: a piece of work for WorkManager (the worker class, its input, constraints
// and tags).
using System;
using System.Collections.Generic;

namespace AndroidX.Work
{
    public abstract class WorkRequest : Java.Lang.Object
    {
        internal WorkRequest(Type workerClass, Data inputData, Constraints constraints, IEnumerable<string> tags)
        {
            Id = Guid.NewGuid();
            WorkerClass = workerClass;
            InputData = inputData ?? Data.Empty;
            Constraints = constraints;
            Tags = new List<string>(tags);
        }

        public Guid Id { get; }

        internal Type WorkerClass { get; }

        internal Data InputData { get; }

        internal Constraints Constraints { get; }

        public IList<string> Tags { get; }
    }
}
