// Stand-in for Java.Interop's JniType: a Java class by its JNI name. With no JVM its class reference is the null one.
namespace Java.Interop
{
    public sealed class JniType
    {
        public JniType(string classname)
        {
            Name = classname;
        }

        public string Name { get; }

        public JniObjectReference PeerReference => default;
    }
}
