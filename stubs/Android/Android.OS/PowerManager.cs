// Stand-in for Android.OS.PowerManager: the phone's power state. The stand-in's screen is always on and the phone
// never dozes; the app is not on the battery-optimisation whitelist (the state of a newly installed app). Wake locks
// count their acquires and releases as Android's reference-counted locks do.
using System;

namespace Android.OS
{
    public sealed class PowerManager : Java.Lang.Object
    {
        internal PowerManager()
        {
        }

        public bool IsInteractive => true;

        public bool IsDeviceIdleMode => false;

        public bool IsIgnoringBatteryOptimizations(string packageName) => false;

        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(levelAndFlags, tag);

        public sealed class WakeLock : Java.Lang.Object
        {
            readonly object gate = new object();
            int count;

            internal WakeLock(WakeLockFlags flags, string tag)
            {
                Flags = flags;
                Tag = tag;
            }

            public WakeLockFlags Flags { get; }

            public string Tag { get; }

            public bool IsHeld
            {
                get { lock (gate) return count > 0; }
            }

            public void Acquire()
            {
                lock (gate)
                    count++;
            }

            /// <summary>Releases one acquire; releasing a lock that is not held throws, as on Android.</summary>
            public void Release()
            {
                lock (gate)
                {
                    if (count == 0)
                        throw new InvalidOperationException("WakeLock under-locked " + Tag);
                    count--;
                }
            }
        }
    }
}
