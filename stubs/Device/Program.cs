// The device stand-in (the phone): starts the app as Android does, by starting its launcher activity (MainActivity)
// through the Android stand-in with an intent whose extras come from the command line, then shows the screen and
// reads commands, typed or from standard input, one a line, until "quit" or the end of the input.
//
//   dotnet run --project stubs/Device [-- --customParam Accept --customDataWBundle DATA --deepLinkParam N]
//
// Settings (environment): BRAROVAN_API_URL, the web API the app talks to (default: the server stand-in on
// 127.0.0.1:5080); DEVICE_DATA_DIR or BRAROVAN_HOME, this phone's data folder (SQLite database, preferences, push
// token), so that two devices can run side by side.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using TelveNex.Droid;
using Xamarin.Forms.Platform.Android;
using Forms = Xamarin.Forms.Forms;

namespace DeviceStandIn
{
    public static class Program
    {
        /// <summary>The server stand-in's address (stubs/Server), used when BRAROVAN_API_URL is not set.</summary>
        const string ServerStandInUrl = "http://127.0.0.1:5080/";

        /// <summary>The extras MainActivity reads from its intent, as the options that set them.</summary>
        static readonly string[] StringExtras = { "customParam", "customDataWBundle", "deepLinkParam" };
        const string LongExtra = "notificationId";

        public static int Main(string[] args)
        {
            var extras = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                var option = args[i];
                string value = null;
                int equals = option.IndexOf('=');
                if (equals > 0)
                {
                    value = option.Substring(equals + 1);
                    option = option.Substring(0, equals);
                }
                var name = option.TrimStart('-');
                if (!option.StartsWith("--") || !(StringExtras.Contains(name) || name == LongExtra))
                {
                    Console.Error.WriteLine("usage: Device [--customParam VALUE] [--customDataWBundle VALUE] [--deepLinkParam N] [--notificationId N]");
                    return 2;
                }
                if (value == null)
                {
                    if (++i >= args.Length)
                    {
                        Console.Error.WriteLine("missing value of " + option);
                        return 2;
                    }
                    value = args[i];
                }
                extras[name] = value;
            }

            var dataFolder = SetUpDataFolder();
            var apiUrl = Environment.GetEnvironmentVariable("BRAROVAN_API_URL");
            if (string.IsNullOrWhiteSpace(apiUrl))
            {
                apiUrl = ServerStandInUrl;
                Environment.SetEnvironmentVariable("BRAROVAN_API_URL", apiUrl);
            }

            MainLooper.UnhandledException += e => Console.WriteLine("[error] " + Describe(e));
            TaskScheduler.UnobservedTaskException += (s, e) =>
            {
                Console.WriteLine("[error] (unobserved task) " + Describe(e.Exception));
                e.SetObserved();
            };
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Console.WriteLine("[error] " + Describe(e.ExceptionObject as Exception));

            var screen = new Screen();
            Forms.ApplicationLoaded += screen.Attach;
            Forms.ApplicationReshown += screen.Reshow;
            Forms.Quitting += () => MainLooper.Post(() =>
            {
                foreach (var activity in ActivityThread.Activities.Reverse())
                    activity.Finish();
            });

            Install();
            Console.WriteLine("[device] " + ActivityThread.PackageName + " " + ActivityThread.VersionName + ", data folder " + dataFolder + ", web API " + apiUrl);
            Launch(extras);
            PushFetcher.Start(apiUrl);
            screen.PrintSettled(1000, 8000);

            var commands = new Commands(screen);
            bool terminal = !Console.IsInputRedirected;
            screen.Terminal = terminal;
            screen.StartWatching();
            while (true)
            {
                if (terminal)
                    Console.Write("> ");
                var line = Console.ReadLine();
                if (line == null)
                    break;
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (!terminal)
                    Console.WriteLine("> " + line);
                if (!commands.Run(line))
                    break;
            }
            screen.StopWatching();
            Environment.Exit(0);
            return 0;
        }

        /// <summary>The app's launcher activity (set when the app is installed; MainActivity until then).</summary>
        static Type launcher = typeof(MainActivity);

        /// <summary>
        /// Installs the app as the phone's package manager does, from the manifest its Android head carries (embedded as
        /// "AndroidManifest.xml"): the package name and version, and the launcher activity (the one whose intent filter
        /// takes MAIN in the LAUNCHER category).
        /// </summary>
        static void Install()
        {
            var assembly = typeof(MainActivity).Assembly;
            XDocument manifest;
            using (var stream = assembly.GetManifestResourceStream("AndroidManifest.xml"))
            {
                if (stream == null)
                    return;
                manifest = XDocument.Load(stream);
            }
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var root = manifest.Root;
            var package = (string)root.Attribute("package");
            if (!string.IsNullOrEmpty(package))
                ActivityThread.PackageName = package;
            var versionName = (string)root.Attribute(android + "versionName");
            if (!string.IsNullOrEmpty(versionName))
                ActivityThread.VersionName = versionName;
            if (int.TryParse((string)root.Attribute(android + "versionCode"), out var versionCode))
                ActivityThread.VersionCode = versionCode;
            var main = root.Descendants("activity").FirstOrDefault(a => a.Elements("intent-filter").Any(f =>
                f.Elements("action").Any(e => (string)e.Attribute(android + "name") == "android.intent.action.MAIN")
                && f.Elements("category").Any(e => (string)e.Attribute(android + "name") == "android.intent.category.LAUNCHER")));
            var type = main == null ? null : assembly.GetType((string)main.Attribute(android + "name") ?? "");
            if (type != null && typeof(Activity).IsAssignableFrom(type))
                launcher = type;
        }

        /// <summary>
        /// Starts the launcher activity as the home screen does: an explicit MAIN intent in a new task, carrying the
        /// command line's extras (as a notification's or deep link's intent would).
        /// </summary>
        internal static void Launch(Dictionary<string, string> extras)
        {
            var context = Application.Context;
            var intent = new Intent(context, launcher);
            intent.SetAction("android.intent.action.MAIN");
            intent.AddFlags(ActivityFlags.NewTask);
            foreach (var pair in extras)
            {
                if (pair.Key == LongExtra && long.TryParse(pair.Value, out var number))
                    intent.PutExtra(pair.Key, number);
                else
                    intent.PutExtra(pair.Key, pair.Value);
            }
            context.StartActivity(intent);
        }

        /// <summary>
        /// A link tapped in another app (a browser, a mail): a VIEW intent with the link as its data, which goes to the
        /// activity whose intent filter takes it. Answers false when no activity does.
        /// </summary>
        internal static bool OpenLink(string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            intent.AddFlags(ActivityFlags.NewTask);
            try
            {
                Application.Context.StartActivity(intent);
                return true;
            }
            catch (ActivityNotFoundException)
            {
                Console.WriteLine("[device] no app opens " + url);
                return false;
            }
        }

        /// <summary>
        /// This phone's data folder: DEVICE_DATA_DIR, else BRAROVAN_HOME, else "default" in a folder of the device
        /// stand-in's own. Both settings are set to it, so that every part of the app (the Android stand-in's files
        /// folder, the preferences) finds the same folder.
        /// </summary>
        static string SetUpDataFolder()
        {
            var folder = Environment.GetEnvironmentVariable("DEVICE_DATA_DIR");
            if (string.IsNullOrWhiteSpace(folder))
                folder = Environment.GetEnvironmentVariable("BRAROVAN_HOME");
            if (string.IsNullOrWhiteSpace(folder))
            {
                var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                folder = Path.Combine(string.IsNullOrEmpty(local) ? Path.GetTempPath() : local, "BraroVan.Device", "default");
            }
            folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("DEVICE_DATA_DIR", folder);
            Environment.SetEnvironmentVariable("BRAROVAN_HOME", folder);
            return folder;
        }

        /// <summary>An exception as the log shows it: type, message, inner exceptions and the first frames.</summary>
        internal static string Describe(Exception e)
        {
            if (e == null)
                return "(unknown)";
            if (e is AggregateException aggregate && aggregate.InnerExceptions.Count == 1)
                e = aggregate.InnerException;
            var lines = e.ToString().Split('\n');
            return string.Join("\n", lines.Take(12).Select(l => l.TrimEnd())) + (lines.Length > 12 ? "\n   ..." : "");
        }
    }
}
