// Stand-in for Java.Lang.String: a Java string object (what Java APIs typed as Object hand back for text).
namespace Java.Lang
{
    public sealed class String : Object
    {
        readonly string value;

        public String(string value)
        {
            this.value = value;
        }

        public override string ToString() => value;
    }
}
