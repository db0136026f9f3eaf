// Stand-in for Android's ActivityThread and system server (which Android keeps out of the app's reach): the one app
// installed on this phone (package name, version), its running activities (the back stack) and services, and
// delivering intents. Starting an activity or service, or sending a broadcast, makes the named class (the intent's
// component, else the class whose [IntentFilter] matches the action and data) and runs its lifecycle on the main
// looper, as Android does. The device stand-in reads the back stack and sets the phone's settings here.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Xamarin.Forms.Platform.Android;

namespace Android.App
{
    public static class ActivityThread
    {
        static readonly object gate = new object();
        static readonly List<Activity> activities = new List<Activity>();
        static readonly HashSet<Type> startedServices = new HashSet<Type>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static readonly ConcurrentDictionary<Assembly, Type[]> filtered = new ConcurrentDictionary<Assembly, Type[]>();
        static int lastStartId;

        static ActivityThread()
        {
            var entry = Assembly.GetEntryAssembly()?.GetName();
            PackageName = entry?.Name?.ToLowerInvariant() ?? "app";
            var version = entry?.Version ?? new Version(1, 0);
            VersionName = version.ToString(3);
            VersionCode = version.Major * 10000 + version.Minor * 100 + Math.Max(version.Build, 0);
            var overlays = Environment.GetEnvironmentVariable("BRAROVAN_CAN_DRAW_OVERLAYS");
            CanDrawOverlays = overlays == "1" || string.Equals(overlays, "true", StringComparison.OrdinalIgnoreCase);
            // As on Xamarin.Android, the app's Personal folder is its private files folder (.NET on Unix takes it from
            // XDG_DOCUMENTS_DIR).
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Xamarin.Forms.Forms.FilesDir);
        }

        /// <summary>The installed app's package name (its manifest's); by default the entry assembly's name.</summary>
        public static string PackageName { get; set; }

        /// <summary>The installed app's version name; by default the entry assembly's version.</summary>
        public static string VersionName { get; set; }

        /// <summary>The installed app's version code; by default made from the entry assembly's version.</summary>
        public static int VersionCode { get; set; }

        /// <summary>The "display over other apps" setting of the app (environment BRAROVAN_CAN_DRAW_OVERLAYS=1 turns it on).</summary>
        public static bool CanDrawOverlays { get; set; }

        /// <summary>The activities not yet destroyed, bottom of the back stack first.</summary>
        public static IReadOnlyList<Activity> Activities
        {
            get { lock (gate) return activities.ToArray(); }
        }

        /// <summary>The activity on top of the back stack (the one the screen shows), or null.</summary>
        public static Activity CurrentActivity
        {
            get { lock (gate) return activities.LastOrDefault(); }
        }

        /// <summary>The services created and not yet destroyed.</summary>
        public static IReadOnlyList<Service> Services
        {
            get { lock (gate) return services.Values.ToArray(); }
        }

        #region Activities

        internal static void StartActivity(Intent intent, Activity requester, int requestCode)
        {
            var type = Resolve(intent, typeof(Activity)).FirstOrDefault();
            if (type == null)
            {
                if (intent.Action == Settings.ActionManageOverlayPermission)
                {
                    ShowOverlaySetting(requester, requestCode);
                    return;
                }
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            }
            var copy = new Intent(intent);
            MainLooper.Post(() => Launch(type, copy, requester, requestCode));
        }

        /// <summary>The system's overlay settings screen: shows the setting; leaving it answers Canceled.</summary>
        static void ShowOverlaySetting(Activity requester, int requestCode)
        {
            Console.WriteLine("[settings] Display over other apps, " + PackageName + ": " + (CanDrawOverlays ? "allowed" : "not allowed"));
            if (requester != null && requestCode >= 0)
                MainLooper.Post(() =>
                {
                    if (!requester.IsDestroyed)
                        requester.PerformActivityResult(requestCode, Result.Canceled, null);
                });
        }

        static string Affinity(Type type) => type.GetCustomAttribute<ActivityAttribute>()?.TaskAffinity ?? PackageName;

        static bool processStarted;

        static void Launch(Type type, Intent intent, Activity requester, int requestCode)
        {
            if (!processStarted)
            {
                processStarted = true;
                // Firebase messaging is set up only when the first activity launches, so a service
                // or broadcast that runs before any activity runs without it; on Android this
                // happens when the process starts, before any component.
                Firebase.Messaging.FirebaseMessaging.AutoInit();
            }
            var attribute = type.GetCustomAttribute<ActivityAttribute>();
            var launchMode = attribute?.LaunchMode ?? LaunchMode.Multiple;
            var flags = intent.Flags;
            var singleTop = launchMode != LaunchMode.Multiple || flags.HasFlag(ActivityFlags.SingleTop);

            // All activities share one back stack in this stub; affinity only picks which ones
            // ClearTask removes, where Android keeps a separate task for each affinity.
            if (flags.HasFlag(ActivityFlags.NewTask) && flags.HasFlag(ActivityFlags.ClearTask))
            {
                var affinity = Affinity(type);
                foreach (var old in Activities.Where(a => Affinity(a.GetType()) == affinity).Reverse())
                    Destroy(old);
            }
            else
            {
                var existing = Activities.LastOrDefault(a => a.GetType() == type);
                if (existing != null && (launchMode == LaunchMode.SingleTask || flags.HasFlag(ActivityFlags.ClearTop)))
                {
                    foreach (var above in Activities.SkipWhile(a => a != existing).Skip(1).Reverse())
                        Destroy(above);
                    if (singleTop)
                    {
                        DeliverNewIntent(existing, intent);
                        return;
                    }
                    Destroy(existing);
                }
                else if (existing != null && singleTop && existing == CurrentActivity)
                {
                    DeliverNewIntent(existing, intent);
                    return;
                }
            }

            var previous = CurrentActivity;
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            activity.Requester = requester;
            activity.RequestCode = requestCode;
            lock (gate)
                activities.Add(activity);
            if (previous != null)
                previous.PerformPause();
            // Saved state is always null here, because this stub never recreates an activity as
            // Android does after a configuration change or after the process is killed.
            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                activity.PerformResume();
            }
            if (previous != null)
                previous.PerformStop();
        }

        static void DeliverNewIntent(Activity activity, Intent intent)
        {
            activity.PerformPause();
            activity.PerformNewIntent(intent);
            Resume(activity);
        }

        static void Resume(Activity activity)
        {
            if (activity.IsStopped)
            {
                activity.PerformRestart();
                activity.PerformStart();
            }
            activity.PerformResume();
        }

        /// <summary>Finishes an activity on the main looper (Activity.Finish); the one below it comes back to the screen.</summary>
        internal static void Finish(Activity activity) => MainLooper.Post(() =>
        {
            if (activity.IsDestroyed)
                return;
            var wasTop = activity == CurrentActivity;
            activity.PerformPause();
            lock (gate)
                activities.Remove(activity);
            var requester = activity.Requester;
            // The stub has no SetResult, so a requester always gets Canceled with no data, where
            // Android hands over whatever result the finished activity set.
            if (requester != null && activity.RequestCode >= 0 && !requester.IsDestroyed)
                requester.PerformActivityResult(activity.RequestCode, Result.Canceled, null);
            var top = CurrentActivity;
            if (wasTop && top != null)
                Resume(top);
            activity.PerformStop();
            activity.PerformDestroy();
        });

        static void Destroy(Activity activity)
        {
            activity.MarkFinishing();
            activity.PerformPause();
            activity.PerformStop();
            lock (gate)
                activities.Remove(activity);
            activity.PerformDestroy();
        }

        #endregion

        #region Services

        internal static ComponentName StartService(Intent intent)
        {
            var type = Resolve(intent, typeof(Service)).FirstOrDefault();
            if (type == null)
                return null;
            var copy = new Intent(intent);
            lock (gate)
                startedServices.Add(type);
            MainLooper.Post(() => RunService(type, copy));
            return new ComponentName(PackageName, type.FullName);
        }

        static void RunService(Type type, Intent intent)
        {
            Service service;
            lock (gate)
            {
                if (!startedServices.Contains(type))
                    return;
                services.TryGetValue(type, out service);
            }
            if (service == null)
            {
                service = (Service)Activator.CreateInstance(type);
                lock (gate)
                    services[type] = service;
                service.OnCreate();
            }
            int startId;
            // Start ids count across all services here, while Android numbers the starts of each
            // service on its own. Two different services can therefore never get the same id here.
            lock (gate)
                startId = ++lastStartId;
            // The value OnStartCommand returns is ignored, so a sticky service is never restarted
            // by this stub.
            service.OnStartCommand(intent, 0, startId);
        }

        /// <summary>Stops the intent's service; answers whether it was started (its OnDestroy runs on the main looper).</summary>
        internal static bool StopService(Intent intent)
        {
            var type = Resolve(intent, typeof(Service)).FirstOrDefault();
            if (type == null)
                return false;
            lock (gate)
            {
                if (!startedServices.Remove(type))
                    return false;
            }
            MainLooper.Post(() =>
            {
                Service service;
                lock (gate)
                {
                    if (startedServices.Contains(type) || !services.TryGetValue(type, out service))
                        return;
                    services.Remove(type);
                }
                service.OnDestroy();
                service.RemoveForeground();
            });
            return true;
        }

        #endregion

        #region Broadcasts

        internal static void SendBroadcast(Intent intent)
        {
            // Only classes named by the intent or declared with a matching IntentFilter get the
            // broadcast. The Enabled and Exported settings of the BroadcastReceiver attribute are
            // not checked, and receivers registered at run time are not reached.
            foreach (var type in Resolve(intent, typeof(BroadcastReceiver)))
            {
                var copy = new Intent(intent);
                MainLooper.Post(() =>
                {
                    var receiver = (BroadcastReceiver)Activator.CreateInstance(type);
                    receiver.OnReceive(Application.Context, copy);
                });
            }
        }

        #endregion

        #region Intent resolution

        /// <summary>The classes (deriving from kind) an intent goes to: its component, else those whose filter matches.</summary>
        internal static IEnumerable<Type> Resolve(Intent intent, Type kind)
        {
            if (intent.ComponentType != null)
                return kind.IsAssignableFrom(intent.ComponentType) && !intent.ComponentType.IsAbstract ? new[] { intent.ComponentType } : new Type[0];
            if (intent.Action == null)
                return new Type[0];
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => filtered.GetOrAdd(a, FilteredTypes))
                .Where(t => kind.IsAssignableFrom(t) && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => Matches(f, intent)))
                .ToList();
        }

        static Type[] FilteredTypes(Assembly assembly)
        {
            if (assembly.IsDynamic)
                return new Type[0];
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            return types.Where(t => !t.IsAbstract && t.IsDefined(typeof(IntentFilterAttribute), false)).ToArray();
        }

        static bool Matches(IntentFilterAttribute filter, Intent intent)
        {
            // Categories and MIME types are not compared here. Android also needs them to match,
            // and an implicit activity start there only reaches filters that list the DEFAULT
            // category.
            if (filter.Actions == null || !filter.Actions.Contains(intent.Action))
                return false;
            var data = intent.Data;
            if (filter.DataSchemes == null || filter.DataSchemes.Length == 0)
                return data == null;
            if (data == null || !filter.DataSchemes.Contains(data.Scheme))
                return false;
            if (filter.DataHosts != null && filter.DataHosts.Length > 0
                && !filter.DataHosts.Any(h => h == data.Host || (h.StartsWith("*.") && data.Host != null && data.Host.EndsWith(h.Substring(1)))))
                return false;
            var paths = filter.DataPaths ?? new string[0];
            var prefixes = filter.DataPathPrefixes ?? new string[0];
            if (paths.Length == 0 && prefixes.Length == 0)
                return true;
            var path = data.Path ?? "";
            return paths.Contains(path) || prefixes.Any(p => path.StartsWith(p));
        }

        #endregion
    }
}
