// Stand-in for Android's main looper: one thread that runs the actions posted to the UI thread, in order.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public static class MainLooper
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly Thread thread;

        static MainLooper()
        {
            // Unlike Android's main thread, which is the process's first thread, this is a
            // background thread started on MainLooper's first use, so it does not keep the process
            // alive.
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static bool IsMainThread => Thread.CurrentThread == thread;

        /// <summary>Raised with each exception an action throws; the loop goes on.</summary>
        public static event Action<Exception> UnhandledException;

        public static void Post(Action action) => queue.Add(action);

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext());
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try { action(); }
                catch (Exception e) { UnhandledException?.Invoke(e); }
            }
        }

        class LooperContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLooper.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    MainLooper.Post(() => { try { d(state); } finally { done.Set(); } });
                    done.Wait();
                }
            }
        }
    }
}
