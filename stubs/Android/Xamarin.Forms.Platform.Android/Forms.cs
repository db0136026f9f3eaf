// Stand-in for Xamarin.Forms.Platform.Android's Forms class: Init installs the platform services stand-in, a phone's
// device info and the system resources, as the real Init does before any page is built.
using System;
using System.IO;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AContext = global::Android.Content.Context;
using ABundle = global::Android.OS.Bundle;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>The app's private files folder (BRAROVAN_HOME, else a folder under the user's local data).</summary>
        public static string FilesDir
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("BRAROVAN_HOME");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BraroVan");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>Raised when the app asks to quit.</summary>
        public static event Action Quitting;

        /// <summary>Raised when an activity loads the app (FormsAppCompatActivity.LoadApplication): the device screen's hook.</summary>
        public static event Action<Application> ApplicationLoaded;

        /// <summary>
        /// Raised when the activity showing the app comes back after it was stopped (e.g. another activity covered it):
        /// as on Xamarin.Forms for Android, the pages shown get Appearing again (the device screen's hook).
        /// </summary>
        public static event Action<Application> ApplicationReshown;

        /// <summary>Sets Xamarin.Forms' feature flags; only taken before Init, as on Android.</summary>
        public static void SetFlags(params string[] flags)
        {
            if (!IsInitialized)
                Device.SetFlags(flags);
        }

        /// <summary>What the activity's OnCreate calls: sets the platform up and registers the exported renderers and effects.</summary>
        public static void Init(AContext activity, ABundle bundle)
        {
            var first = !IsInitialized;
            SetUp();
            if (first)
                Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        public static void SetUp()
        {
            if (IsInitialized)
                return;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            IsInitialized = true;
        }

        internal static void Quit() => Quitting?.Invoke();

        internal static void OnApplicationLoaded(Application application) => ApplicationLoaded?.Invoke(application);

        internal static void OnApplicationReshown(Application application) => ApplicationReshown?.Invoke(application);

        class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        public class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
