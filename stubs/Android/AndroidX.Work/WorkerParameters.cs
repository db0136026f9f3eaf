// Stand-in for AndroidX.Work.WorkerParameters: what WorkManager hands a worker it makes (the request's id, input and
// tags).
using System;
using System.Collections.Generic;

namespace AndroidX.Work
{
    public sealed class WorkerParameters : Java.Lang.Object
    {
        internal WorkerParameters(WorkRequest request, int runAttemptCount)
        {
            Id = request.Id;
            InputData = request.InputData;
            Tags = request.Tags;
            RunAttemptCount = runAttemptCount;
        }

        public Guid Id { get; }

        public Data InputData { get; }

        public ICollection<string> Tags { get; }

        public int RunAttemptCount { get; }
    }
}
