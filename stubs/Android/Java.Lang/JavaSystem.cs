// Stand-in for Java.Lang.JavaSystem (java.lang.System): the wall clock in milliseconds since the Unix epoch.
using System;

namespace Java.Lang
{
    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
