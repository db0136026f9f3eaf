// Stand-in for Android.Runtime's Extensions: JavaCast, which with no Java side is the managed cast (null when the
// object is not a T).
namespace Android.Runtime
{
    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance)
            where TResult : class, IJavaObject
        {
            return instance as TResult;
        }
    }
}
