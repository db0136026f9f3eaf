// Stand-in for Android.OS.Handler: posts work to a looper after a delay (a timer then posts it).
using System;
using System.Collections.Generic;
using System.Threading;
using Java.Lang;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        // A timer nothing references is collected and stops: the pending ones are kept here.
        static readonly HashSet<Timer> pending = new HashSet<Timer>();
        readonly Looper looper;

        public Handler(Looper looper)
        {
            this.looper = looper ?? throw new ArgumentNullException(nameof(looper));
        }

        public bool PostDelayed(IRunnable r, long delayMillis)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                lock (pending)
                    pending.Remove(timer);
                looper.Post(r.Run);
            });
            lock (pending)
                pending.Add(timer);
            timer.Change(System.Math.Max(0, delayMillis), Timeout.Infinite);
            return true;
        }
    }
}
