using System.Collections.Generic;
using Android.Graphics;

namespace XLabsType.Forms.Extensions
{
    /// <summary>
    /// The cache TypefaceCache.SharedCache makes when none is set: typefaces kept in memory by key.
    /// </summary>
    public class DefaultTypefaceCache : ITypefaceCache
    {
        private readonly Dictionary<string, Typeface> _cache = new Dictionary<string, Typeface>();

        public void StoreTypeface(string key, Typeface typeface)
        {
            lock (_cache)
            {
                _cache[key] = typeface;
            }
        }

        public void RemoveTypeface(string key)
        {
            lock (_cache)
            {
                _cache.Remove(key);
            }
        }

        /// <summary>
        /// Null when no typeface is stored under the key.
        /// </summary>
        public Typeface RetrieveTypeface(string key)
        {
            lock (_cache)
            {
                Typeface typeface;
                return _cache.TryGetValue(key, out typeface) ? typeface : null;
            }
        }

        /// <summary>
        /// Forgets every stored typeface (before another cache replaces this one).
        /// </summary>
        public void PurgeCache()
        {
            lock (_cache)
            {
                _cache.Clear();
            }
        }
    }
}
