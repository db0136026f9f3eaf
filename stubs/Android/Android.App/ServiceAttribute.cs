// Stand-in for Android.App.ServiceAttribute: a service's manifest entry.
using System;

namespace Android.App
{
    /// <summary>
    /// Only three of Xamarin's ServiceAttribute properties exist here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Label { get; set; }

        public bool Enabled { get; set; }

        public bool Exported { get; set; }
    }
}
