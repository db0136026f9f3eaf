// Stand-in for Android.Runtime's GeneratedEnumAttribute: marks an int of Java's API bound as a C# enum.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
