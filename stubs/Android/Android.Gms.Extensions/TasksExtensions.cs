// Stand-in for Android.Gms.Extensions.TasksExtensions: awaiting a Google Play services task.
using System.Runtime.CompilerServices;

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static TaskAwaiter<Java.Lang.Object> GetAwaiter(this Android.Gms.Tasks.Task task) => task.Inner.GetAwaiter();
    }
}
