using Android.Graphics;

namespace XLabsType.Forms.Extensions
{
    public interface ITypefaceCache
    {
        /// <summary>
        /// Stores the typeface.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="typeface">The typeface.</param>
        void StoreTypeface(string key, Typeface typeface);

        /// <summary>
        /// Removes the typeface.
        /// </summary>
        /// <param name="key">The key.</param>
        void RemoveTypeface(string key);

        /// <summary>
        /// Retrieves the typeface.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        Typeface RetrieveTypeface(string key);
    }
}
