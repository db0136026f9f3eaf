// Stand-in for Android.Runtime.ResourceDesignerAttribute: names an assembly's generated Resource class (the ids aapt
// gave its resources). The layout inflater finds the app's layouts through it.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public bool IsApplication { get; set; }
    }
}
