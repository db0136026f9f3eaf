// Stand-in for Android.Resource (android.R): the framework's resource ids the app names.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int SelectableItemBackground = 16843534;
        }
    }
}
