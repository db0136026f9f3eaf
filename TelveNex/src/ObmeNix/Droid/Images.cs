/*
 * Loads bitmaps from URLs into image views. It downloads through FileCache, decodes the saved file
 * and keeps each decoded bitmap per URL in a static dictionary that is never cleared.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Widget;
using Android.Graphics;

namespace ObmeNix.Droid
{
    public static class Images {

        public static float ScreenWidth = 320;
        static Dictionary<string, Bitmap> bmpCache = new Dictionary<string, Bitmap>();

        public static async  Task SetImageFromUrlAsync(this ImageView imageView, string url) {

            Task<Bitmap> task = FromUrl(url);
            // A cached URL gives an already completed task, so the bitmap is set synchronously
            // without awaiting.
            if (task.IsCompleted) {
                imageView.SetImageBitmap(task.Result);
                return;
            }
            imageView.SetImageBitmap(await task);
        }
        public static async Task SetImageFromUrlAsync(IBitmapHolder imageView, string url) {
            Task<Bitmap> task = FromUrl(url);
            if (task.IsCompleted) {
                imageView.SetImageBitmap(task.Result);
                return;
            }
            imageView.SetImageBitmap(await task);
        }

        public async static Task<Bitmap> FromUrl(string url) {
            Bitmap bmp;
            if (bmpCache.TryGetValue(url, out bmp))
                return bmp;
            string file = await FileCache.Download(url);
            // A failed download, reported as a null or empty path, returns null and is not cached,
            // so a later call retries it.
            if (string.IsNullOrEmpty(file))
                return null;
            bmp = await Android.Graphics.BitmapFactory.DecodeFileAsync(file);
            bmpCache[url] = bmp;
            return bmp;
        }
       
    }

}
