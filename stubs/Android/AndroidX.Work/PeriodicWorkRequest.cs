// Stand-in for AndroidX.Work.PeriodicWorkRequest: work repeated every interval (at least 15 minutes, as WorkManager
// raises shorter intervals to that).
using System;
using System.Collections.Generic;

namespace AndroidX.Work
{
    public sealed class PeriodicWorkRequest : WorkRequest
    {
        public static readonly TimeSpan MinPeriodicInterval = TimeSpan.FromMinutes(15);

        PeriodicWorkRequest(Type workerClass, TimeSpan repeatInterval, Data inputData, Constraints constraints, IEnumerable<string> tags)
            : base(workerClass, inputData, constraints, tags)
        {
            RepeatInterval = repeatInterval < MinPeriodicInterval ? MinPeriodicInterval : repeatInterval;
        }

        public TimeSpan RepeatInterval { get; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly Type workerClass;
            readonly TimeSpan repeatInterval;
            readonly List<string> tags = new List<string>();
            Data inputData;
            /// <summary>
            /// Stays null unless SetConstraints is called; AndroidX defaults it to no constraints.
            /// </summary>
            Constraints constraints;

            public Builder(Type workerClass, TimeSpan repeatInterval)
            {
                this.workerClass = workerClass;
                this.repeatInterval = repeatInterval;
                tags.Add(workerClass.FullName);
            }

            public Builder SetConstraints(Constraints constraints)
            {
                this.constraints = constraints;
                return this;
            }

            public Builder SetInputData(Data inputData)
            {
                this.inputData = inputData;
                return this;
            }

            public Builder AddTag(string tag)
            {
                tags.Add(tag);
                return this;
            }

            public PeriodicWorkRequest Build() => new PeriodicWorkRequest(workerClass, repeatInterval, inputData, constraints, tags);
        }
    }
}
