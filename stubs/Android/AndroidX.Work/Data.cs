// Stand-in for AndroidX.Work.Data: the key/value input of a work request.
using System.Collections.Generic;

namespace AndroidX.Work
{
    public sealed class Data : Java.Lang.Object
    {
        readonly Dictionary<string, string> values;

        Data(Dictionary<string, string> values)
        {
            this.values = values;
        }

        public static Data Empty { get; } = new Data(new Dictionary<string, string>());

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;

        public sealed class Builder : Java.Lang.Object
        {
            readonly Dictionary<string, string> values = new Dictionary<string, string>();

            public Builder PutString(string key, string value)
            {
                values[key] = value;
                return this;
            }

            /// <summary>
            /// No size check here; AndroidX's Build throws past its 10 KB limit.
            /// </summary>
            public Data Build() => new Data(new Dictionary<string, string>(values));
        }
    }
}
