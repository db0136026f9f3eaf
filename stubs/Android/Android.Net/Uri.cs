// Stand-in for Android.Net.Uri: a parsed URI (a link an intent carries, a ringtone's address).
namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;
        readonly System.Uri parsed;

        Uri(string text)
        {
            this.text = text;
            System.Uri.TryCreate(text, System.UriKind.Absolute, out parsed);
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Scheme => parsed?.Scheme ?? (text.Contains(":") ? text.Substring(0, text.IndexOf(':')) : null);

        public string Host => parsed != null && parsed.IsAbsoluteUri && !string.IsNullOrEmpty(parsed.Host) ? parsed.Host : null;

        /// <summary>
        /// Percent-escapes stay in this path, as System.Uri.AbsolutePath keeps them, whereas
        /// Android's getPath decodes them.
        /// </summary>
        public string Path => parsed != null && Host != null ? parsed.AbsolutePath : null;

        public string EncodedAuthority => Host == null ? null : parsed.GetComponents(System.UriComponents.UserInfo | System.UriComponents.HostAndPort, System.UriFormat.UriEscaped);

        public override string ToString() => text;
    }
}
