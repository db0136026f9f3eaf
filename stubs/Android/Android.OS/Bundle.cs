// Stand-in for Android.OS.Bundle: a map of typed values (strings, longs ...) that intents and activities carry.
// A getter answers the value only when it was put with that type (as Android does), else the default.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            if (b != null)
                PutAll(b);
        }

        public ICollection<string> KeySet() => new List<string>(values.Keys);

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle.values)
                values[pair.Key] = pair.Value;
        }

        public void Remove(string key) => values.Remove(key);

        public void PutString(string key, string value) => values[key] = value;

        public void PutLong(string key, long value) => values[key] = value;

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value as string : null;

        public long GetLong(string key) => GetLong(key, 0);

        public long GetLong(string key, long defaultValue) =>
            values.TryGetValue(key, out var value) && value is long l ? l : defaultValue;

        public override string ToString() => "Bundle[" + string.Join(", ", values) + "]";
    }
}
