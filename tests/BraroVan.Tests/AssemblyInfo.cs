using System;
using System.Runtime.CompilerServices;
using Xunit;

// The app keeps its state in statics (App.CurrentApp, Application.Current, the local database): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BraroVan.Tests
{
    static class TestSettings
    {
        /// <summary>
        /// The app started in this process talks to a loopback port where nothing listens (its calls fail at once),
        /// never to an address the code names; tests that need the web API start the server stand-in themselves.
        /// </summary>
        [ModuleInitializer]
        internal static void PointTheAppAtLoopback() =>
            Environment.SetEnvironmentVariable("BRAROVAN_API_URL", "http://127.0.0.1:9/");
    }
}
