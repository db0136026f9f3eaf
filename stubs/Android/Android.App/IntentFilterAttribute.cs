// Stand-in for Android.App.IntentFilterAttribute: the implicit intents (actions, and data schemes, hosts and paths)
// a component answers; ActivityThread matches intents against it.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public bool AutoVerify { get; set; }

        public string[] Categories { get; set; }

        public string[] DataSchemes { get; set; }

        public string[] DataHosts { get; set; }

        public string[] DataPaths { get; set; }

        public string[] DataPathPrefixes { get; set; }
    }
}
