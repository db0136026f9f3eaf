// Stand-in for Android.Media.AudioAttributes: how a sound is played (its kind, stream and use), made by its Builder.
namespace Android.Media
{
    public sealed class AudioAttributes : Java.Lang.Object
    {
        AudioAttributes(AudioContentType contentType, Stream legacyStreamType, AudioUsageKind usage)
        {
            ContentType = contentType;
            LegacyStreamType = legacyStreamType;
            Usage = usage;
        }

        public AudioContentType ContentType { get; }

        internal Stream LegacyStreamType { get; }

        public AudioUsageKind Usage { get; }

        public class Builder : Java.Lang.Object
        {
            AudioContentType contentType;
            Stream legacyStreamType;
            AudioUsageKind usage;

            public Builder SetContentType(AudioContentType contentType)
            {
                this.contentType = contentType;
                return this;
            }

            /// <summary>
            /// Only the stream is kept. On Android, setting it also sets the content type and usage
            /// from it (Ring gives Sonification and NotificationRingtone).
            /// </summary>
            public Builder SetLegacyStreamType(Stream streamType)
            {
                legacyStreamType = streamType;
                return this;
            }

            public Builder SetUsage(AudioUsageKind usage)
            {
                this.usage = usage;
                return this;
            }

            public AudioAttributes Build() => new AudioAttributes(contentType, legacyStreamType, usage);
        }
    }
}
