// Stand-in for Xamarin.Essentials.Preferences (the served package's netstandard build throws).
// The values are kept in xamarin.essentials.preferences.json in the device's data folder: the
// folder named by the DEVICE_DATA_DIR environment variable, else
// LocalApplicationData/<entry assembly name>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        const string FileName = "xamarin.essentials.preferences.json";
        static readonly object fileLock = new object();

        /// <summary>
        /// The stored text, or defaultValue when the key has none.
        /// </summary>
        public static string Get(string key, string defaultValue)
        {
            lock (fileLock)
            {
                return Read().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        /// <summary>
        /// Stores value under key; a null value removes the key.
        /// </summary>
        public static void Set(string key, string value)
        {
            lock (fileLock)
            {
                var values = Read();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }
                var path = FilePath();
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        static Dictionary<string, string> Read()
        {
            var path = FilePath();
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                ?? new Dictionary<string, string>();
        }

        static string FilePath()
        {
            var folder = Environment.GetEnvironmentVariable("DEVICE_DATA_DIR");
            if (string.IsNullOrWhiteSpace(folder))
            {
                var appName = Assembly.GetEntryAssembly()?.GetName().Name ?? "app";
                var local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                folder = Path.Combine(string.IsNullOrEmpty(local) ? Path.GetTempPath() : local, appName);
            }
            return Path.Combine(folder, FileName);
        }
    }
}
