// Stand-in for Xamarin.Essentials.MainThread (the served package's netstandard build throws): the
// IsMainThread test TelveNex's SystemAlertWindowPermission makes.
using System;
using System.Threading;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>
        /// Whether the calling thread is the UI thread of the platform Forms.Init installed;
        /// before that, whether it is the process's first thread.
        /// </summary>
        public static bool IsMainThread
        {
            get
            {
                try
                {
                    return !Device.IsInvokeRequired;
                }
                catch (InvalidOperationException)
                {
                    return Thread.CurrentThread.ManagedThreadId == 1;
                }
            }
        }
    }
}
