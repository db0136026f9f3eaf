using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace ObmeNix.Droid
{
    /// <summary>
    /// Files downloaded from URLs, kept in the app's cache folder (the temporary folder, which on Android is the
    /// app's cache directory) under a name made from the URL, so each URL is fetched once.
    /// </summary>
    public static class FileCache
    {
        static readonly HttpClient httpClient = new HttpClient();

        public static string CacheFolder
        {
            get
            {
                string folder = Path.Combine(Path.GetTempPath(), "ImageCache");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>
        /// The local path of the URL's file, downloaded first when it is not cached yet; null when the download
        /// fails (nothing is kept then, so a later call tries again).
        /// </summary>
        public static async Task<string> Download(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            string path = Path.Combine(CacheFolder, FileNameFor(url));
            if (File.Exists(path))
            {
                return path;
            }
            try
            {
                byte[] data = await httpClient.GetByteArrayAsync(url);
                string partial = path + "." + Guid.NewGuid().ToString("N") + ".part";
                File.WriteAllBytes(partial, data);
                File.Move(partial, path, true);
                return path;
            }
            catch (Exception)
            {
                return null;
            }
        }

        static string FileNameFor(string url)
        {
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(url));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
