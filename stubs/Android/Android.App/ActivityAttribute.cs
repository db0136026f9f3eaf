// Stand-in for Android.App.ActivityAttribute: an activity's manifest entry. ActivityThread reads LaunchMode and
// TaskAffinity when it launches the activity.
using System;
using Android.Content.PM;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Theme { get; set; }

        public string Icon { get; set; }

        public bool Exported { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public string TaskAffinity { get; set; }

        public bool ExcludeFromRecents { get; set; }
    }
}
