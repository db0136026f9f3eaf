// Stand-in for Java.IO.ISerializable (java.io.Serializable): a marker interface of Java types.
using Android.Runtime;

namespace Java.IO
{
    public interface ISerializable : IJavaObject
    {
    }
}
