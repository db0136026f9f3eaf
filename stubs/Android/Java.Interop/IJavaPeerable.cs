// Stand-in for Java.Interop's IJavaPeerable: a managed object that would have a Java peer. There is no JVM here, so
// the peer reference is always the null reference.
namespace Java.Interop
{
    public interface IJavaPeerable : System.IDisposable
    {
        JniPeerMembers JniPeerMembers { get; }

        JniObjectReference PeerReference { get; }
    }
}
