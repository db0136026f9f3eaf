// Stand-in for Java.Lang.NullPointerException, the exception a Java call throws on a null object. (In Mono.Android it
// derives from Java.Lang.Throwable, itself a System.Exception; that chain is folded here.)
namespace Java.Lang
{
    public class NullPointerException : System.Exception
    {
        public NullPointerException()
        {
        }

        public NullPointerException(string message)
            : base(message)
        {
        }
    }
}
