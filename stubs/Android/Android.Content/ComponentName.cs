// Stand-in for Android.Content.ComponentName: an app component (activity, service, receiver) by package and class.
namespace Android.Content
{
    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public ComponentName(Context pkg, System.Type cls)
            : this(pkg.PackageName, cls.FullName)
        {
        }

        public string PackageName { get; }

        public string ClassName { get; }

        public override string ToString() => "ComponentInfo{" + PackageName + "/" + ClassName + "}";
    }
}
