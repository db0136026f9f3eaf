// Stand-in for Android.Gms.Tasks.Task: Google Play services' asynchronous result (awaited through
// Android.Gms.Extensions); wraps a .NET task.
namespace Android.Gms.Tasks
{
    public class Task : Java.Lang.Object
    {
        internal Task(System.Threading.Tasks.Task<Java.Lang.Object> task)
        {
            Inner = task;
        }

        internal System.Threading.Tasks.Task<Java.Lang.Object> Inner { get; }

        public bool IsComplete => Inner.IsCompleted;

        public bool IsSuccessful => Inner.Status == System.Threading.Tasks.TaskStatus.RanToCompletion;

        public Java.Lang.Object Result => Inner.Result;
    }
}
