// Stand-in for Java.Lang.Runnable: an IRunnable that runs a managed action.
using System;

namespace Java.Lang
{
    public class Runnable : Object, IRunnable
    {
        readonly Action handler;

        public Runnable(Action handler)
        {
            this.handler = handler;
        }

        public void Run() => handler?.Invoke();
    }
}
