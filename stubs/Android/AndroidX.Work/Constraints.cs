// Stand-in for AndroidX.Work.Constraints: when work may run (network, battery, storage). The stand-in's phone is
// always online and charged with room to spare, so every constraint is met.
namespace AndroidX.Work
{
    public sealed class Constraints : Java.Lang.Object
    {
        Constraints()
        {
        }

        public NetworkType RequiredNetworkType { get; private set; }

        public bool RequiresBatteryNotLow { get; private set; }

        public bool RequiresStorageNotLow { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            readonly Constraints constraints = new Constraints();

            public Builder SetRequiredNetworkType(NetworkType networkType)
            {
                constraints.RequiredNetworkType = networkType;
                return this;
            }

            public Builder SetRequiresBatteryNotLow(bool requiresBatteryNotLow)
            {
                constraints.RequiresBatteryNotLow = requiresBatteryNotLow;
                return this;
            }

            public Builder SetRequiresStorageNotLow(bool requiresStorageNotLow)
            {
                constraints.RequiresStorageNotLow = requiresStorageNotLow;
                return this;
            }

            public Constraints Build() => constraints;
        }
    }
}
