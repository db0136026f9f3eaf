// Stand-in for Org.Json.JSONObject: a JSON object built with Put; keeps its members in order and writes them out as
// JSON text. Its handle names it to the Java code the stand-in carries out (JavaCode), which reads it with OptString.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        readonly List<KeyValuePair<string, object>> members = new List<KeyValuePair<string, object>>();

        public JSONObject()
        {
            SetHandle(Java.Interop.JavaCode.Register(this), Android.Runtime.JniHandleOwnership.DoNotTransfer);
        }

        /// <summary>The member's value as text, or "" when there is none, as Java's optString does.</summary>
        public string OptString(string name) =>
            System.Convert.ToString(members.LastOrDefault(m => m.Key == name).Value, System.Globalization.CultureInfo.InvariantCulture) ?? "";

        /// <summary>Sets a member (replacing one of the same name); a null value removes it, as Java's put does.</summary>
        public JSONObject Put(string name, object value)
        {
            members.RemoveAll(m => m.Key == name);
            if (value != null)
                members.Add(new KeyValuePair<string, object>(name, value));
            return this;
        }

        public override string ToString() =>
            "{" + string.Join(",", members.Select(m => JsonSerializer.Serialize(m.Key) + ":" + JsonSerializer.Serialize(m.Value))) + "}";
    }
}
